/*
 * Keeps a static registry that maps GameObject names to weak references of enabled handlers. Other
 * code can find a handler by name through GetHandler and set its label from a game string enum
 * name. OnEnable registers the handler. OnDisable removes entries that point to this handler,
 * along with any whose target is gone. Because entries are weak references, a lookup can return
 * null even though the name is still registered.
 */
using UnityEngine;

using System.Collections.Generic;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;


public class RsUISpineEventHandler : MonoBehaviour
{
    private static Dictionary<string, System.WeakReference> msHandlerDic = new Dictionary<string, System.WeakReference>();

    private static void AddHandler(RsUISpineEventHandler handler)
    {
        // Dictionary.Add throws ArgumentException on a duplicate key, so handler names must be
        // unique among enabled handlers.
        msHandlerDic.Add(handler.name, new System.WeakReference(handler));
    }

    private static void RemoveHandler(RsUISpineEventHandler handler)
    {
        // Keys are collected first and removed after the loop, because removing from a Dictionary
        // while enumerating it throws InvalidOperationException.
        List<string> deleteList = new List<string>();
        foreach (KeyValuePair<string, System.WeakReference> de in msHandlerDic)
        {
            string name = de.Key;
            System.WeakReference weakRef = de.Value;

            if (weakRef != null)
            {
                if (weakRef.Target != null)
                {
                    RsUISpineEventHandler h = weakRef.Target as RsUISpineEventHandler;
                    // Matching is by reference, not by key, so the entry is still removed if the
                    // object was renamed after it was registered.
                    if (handler == h)
                        deleteList.Add(name);
                }
                else if (weakRef.Target == null)
                {
                    deleteList.Add(name);
                }
            }
            else
            {
                deleteList.Add(name);
            }
        }

        foreach (string delKey in deleteList)
        {
            msHandlerDic.Remove(delKey);
        }
    }

    private void Awake()
    {
        
    }

    void OnEnable()
    {
        AddHandler(this);
    }
	
    void OnDisable()
    {
        RemoveHandler(this);
    }
	
    /// <summary>
    /// Returns null for a null reference or a target that has been collected.
    /// </summary>
    static RsUISpineEventHandler GetHandler(System.WeakReference weakRef)
    {
        if(weakRef != null )
        {
            if (weakRef.Target != null)
            {
                return weakRef.Target as RsUISpineEventHandler;
            }
        }

        return null;
    }

    public static RsUISpineEventHandler GetHandler(string handlerName)
    {
        System.WeakReference weakRef;
        if (msHandlerDic.TryGetValue(handlerName, out weakRef))
        {
            return GetHandler(weakRef);
        }

        return null;
    }

    public GameObject targetObject;

    public UILabel text;

    public void SetText(string stringEnum)
    {
        Ref_GameString gameString = RsEnum.Ref_GameString_GetValue(stringEnum);
        // Nothing is written if there is no label or the name resolves to Ref_GameString.Max, so
        // the current text stays as it was.
        if (text != null && gameString != Ref_GameString.Max)
        {
            RsUtil.SetLabelText(text, RsString.Get(gameString));
        }
    }
}
