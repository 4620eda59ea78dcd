/*
 * Object pool with two modes chosen by type in init, which must run first because it creates the
 * collections. The single mode instantiates every asset under PrefabPath in Resources once and
 * keys it by name without "(Clone)". The clone mode creates poolSize inactive copies of prefab on
 * a stack. The keyed Pop and Push work on the single pool, and the keyless ones work on the clone
 * stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TedObjectPool
{
	public				GameObject			prefab;
	public				PoolType			type				= PoolType.SINGLE_OBJECT;
	public				int					poolSize			= 10;
	public				string				PrefabPath			= string.Empty;
	public				Transform			defaultParent;
	public				Dictionary<string, GameObject>	singlePool;
	public				Stack<GameObject>				clonePool;
	
	public				void	init()
	{
		if( type == PoolType.CLONE_OBJECT )
		{
			initClone();
		}
		else
		{
			initSingle();
		}		
	}

	void				initSingle()
	{
		singlePool			= new Dictionary<string, GameObject>();
		
		if( PrefabPath != string.Empty )
		{ 
			List<Object>	objs		= new List<Object>(Resources.LoadAll(PrefabPath));
		
			for( int i = 0 ; i < objs.Count ; i++ )
			{
				GameObject instArray	= (GameObject) Object.Instantiate(objs[i]);
				instArray.transform.parent		= defaultParent;
				instArray.name					= instArray.name.Replace("(Clone)", string.Empty);
				instArray.SetActive(false);
				ResultLog( "name =" + instArray.name );
				// Dictionary.Add throws if two loaded assets share a name.
				singlePool.Add(instArray.name, instArray);
			}
		}
		
		ResultLog( "singlePools count = " + singlePool.Count );
	}
		
	void				initClone()
	{
		clonePool		= new Stack<GameObject>(poolSize);
		
		for( int i = 0 ; i < poolSize ; i++ )
		{
			GameObject		objInst	= (GameObject) GameObject.Instantiate( prefab );
			objInst.transform.parent	= defaultParent;
			objInst.SetActive(false);
			clonePool.Push( objInst );
		}
		
		ResultLog( "clonePools count = " + clonePool.Count );
	}
		
	public				GameObject	Pop()
	{
		return Pop( Vector3.zero );
	}
	
	public				GameObject	Pop( Vector3 position )
	{
		return Pop( position, defaultParent );
	}
	
	public				GameObject	Pop( Vector3 position, Transform parent )
	{
		// The stack never grows, so popping more than poolSize objects without pushing any back
		// makes Stack.Pop throw.
		GameObject		objInst		= clonePool.Pop() as GameObject;
		
		objInst.transform.position		= position;
		objInst.transform.parent		= parent;
		objInst.SetActive(true);
		
		ResultLog( " Pop object is " + objInst.name );
		
		return			objInst;
	}
	
	public				GameObject	Pop( string key )
	{
		// Unlike the two-argument overload, this one passes a null parent, which leaves the object
		// with no parent.
		return			Pop( key, Vector3.zero, null);
	}
	
	public				GameObject	Pop( string key, Vector3 position )
	{
		return			Pop( key, position, defaultParent );
	}
	
	public				GameObject	Pop( string key, Vector3 position, Transform parent )
	{
		// A missing key throws. The same instance is handed out on every call, because Pop does
		// not remove it from the dictionary.
		GameObject		objInst		= singlePool[key] as GameObject;
		
		objInst.transform.position		= position;
		objInst.transform.parent		= parent;
		objInst.SetActive(true);
		
		ResultLog( " Pop object is " + objInst.name );
		
		return			objInst;
	}
	
	public				void		Push(GameObject obj)
	{
		obj.SetActive(false);
		// The object keeps whatever parent it had while popped.
		clonePool.Push( obj );
	}
	
	public				void		Push(string key, GameObject obj)
	{
		obj.SetActive(false);
		
		// An object already in the pool is only moved back under defaultParent. A new one is added
		// under the key, and Add throws if that key is already taken.
		if( singlePool.ContainsValue(obj) )
		{
			obj.transform.parent	= defaultParent;
		}
		else
		{
			singlePool.Add(key, obj);
		}
		
	}
	
	void ResultLog( string str )
	{
	}
}
