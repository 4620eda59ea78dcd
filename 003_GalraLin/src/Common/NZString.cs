/*
 * Formats lists and dictionaries as bracketed, comma-separated text by calling ToString on each
 * element. A null collection yields an empty string, while an empty one yields "[]" or "{}".
 */
using System.Collections.Generic;

namespace GalraLin.Common
{	
	internal class NZString
	{
		public NZString ()
		{
		}
		
		public static string	GetStringFromList<T>( List<T> fromList )
		{
			if (fromList == null)
			{
				return ""; 
			}
			
			string res = "";
			
			foreach (T elem in fromList)
			{
				if(string.IsNullOrEmpty(res))
				{
					res += elem.ToString();
				}
				else
				{
					res = res + "," + elem.ToString();
				}
			}
			
			return "[" + res + "]";
		}
		
		public static string	GetStringFromDictionary<T1, T2>( Dictionary<T1, T2> fromDic )
		{
			if (fromDic == null)
			{
				return ""; 
			}
			
			string res = "";
						
			foreach (KeyValuePair<T1, T2> kvp in fromDic)
			{
				// Only keys are quoted: keys a and b with values 1 and 2 give {"a":1,"b":2}.
				string temp = "\"" + kvp.Key.ToString() + "\":" + kvp.Value.ToString();
				if(string.IsNullOrEmpty(res))
				{
					res += temp;
				}
				else
				{
					res = res + "," + temp;
				}
			}
			
			return "{" + res + "}";
		}
	}
}
