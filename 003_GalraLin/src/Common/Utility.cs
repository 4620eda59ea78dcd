/*
 * JSON helpers and a dictionary-backed attribute bag. NZJson parses text with MiniJSON and writes
 * it with Newtonsoft's JsonConvert, returning null after logging on any failure. NZMapObject keeps
 * its data in one Dictionary<string, object>: the typed getAttribute overloads read it through
 * extension methods, derived classes write it with setAttribute, and ToString serializes it with
 * NZJson.
 */
using System;
using System.Net.Security;
using System.Collections.Generic;
using GalraLin.Common;
using Newtonsoft.Json;

namespace GalraLin.Common
{
	public class NZJson
	{
		public NZJson ()
		{
		}
		
		public static Type JsonToObject<Type> ( string json ) where Type : class
		{
			try 
			{
				// Here Type is the generic parameter, not System.Type. The as cast returns null
				// without logging when the parsed value is of another type, such as a list where a
				// dictionary was asked for.
				return MiniJSON.Json.Deserialize( json ) as Type;
			} 
			catch ( Exception e ) 
			{
				NZDebug.Exception(e);
				return null;
			}
		}
		
		public static string	ObjectToJson ( object obj )
		{
			try
			{
				return JsonConvert.SerializeObject( obj );
			}
			catch ( Exception e )
			{
				NZDebug.Exception(e);
				return null;
			}
		}
	}	
}

namespace GalraLin.Common
{
	using System;
	using System.Collections.Generic;

	public class NZMapObject
	{		
		protected Dictionary<string, object> m_dic;	//	real data is stored in here
		
		public NZMapObject ()
		{
			m_dic = new Dictionary<string, object>();
		}
		
		public NZMapObject ( Dictionary<string, object> dic )
		{			
			if (dic != null)
			{
				// The caller's dictionary is kept by reference, so changes made through either
				// side are seen by both.
				m_dic = dic;
			}
			else 
			{
				m_dic = new Dictionary<string, object>();
			}
		}
		
		public Dictionary<string, object>	dictionary
		{
			get { return m_dic; }
		}
		
		public object	getAttribute ( string key )
		{
			try
			{
				// A missing key and a key stored with null both return null. A null key makes
				// ContainsKey throw, which is logged before null is returned.
				if(m_dic.ContainsKey(key))
				{
					return m_dic[key];
				}
			} 				
			catch ( Exception e )
			{
				NZDebug.Exception ( e );
			}

			return null;
		}
		
		public bool getAttribute ( string key, ref int attribute )
		{			
			return m_dic.GetAsInt32( key, ref attribute );
		}
		
		public bool getAttribute ( string key, ref string attribute )
		{			
			return m_dic.GetAsString( key, ref attribute );
		}
		
		public bool getAttribute ( string key, ref long attribute )
		{			
			return m_dic.GetAsLong( key, ref attribute );
		}
		
		public bool getAttribute ( string key, ref float attribute )
		{			
			return m_dic.GetAsFloat( key, ref attribute );
		}
		
		public bool getAttribute ( string key, ref double attribute )
		{			
			return m_dic.GetAsDouble( key, ref attribute );
		}
		
		public bool getAttribute ( string key, out int[] attribute )
		{
			return m_dic.GetAsIntArray( key, out attribute );	
		}
		
		public bool getAttribute ( string key, out string[] attribute )
		{
			return m_dic.GetAsStringArray( key, out attribute );	
		}
		
		public bool getAttribute ( string key, out Dictionary<string, object> attribute )
		{
			return m_dic.GetAsDictionary( key, out attribute );	
		}
		
		public bool getAttribute ( string key, out Dictionary<string, object>[] attribute )
		{
			return m_dic.GetAsArrDictionary( key, out attribute );	
		}
		
		protected bool setAttribute ( string key, object attribute )
		{
			try
			{
				m_dic[key] = attribute;
				return true;
			} 				
			catch ( Exception e )
			{
				NZDebug.Exception ( e );
			}
			
			return false;
		}
		
		public override string ToString ()
		{
			return NZJson.ObjectToJson ( this.dictionary );
		}
	}
}
