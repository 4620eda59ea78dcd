/*
 * Stores string settings as one JSON object in valrinor.conf, resolved against the current
 * directory. Every set reads the whole file, changes one key and rewrites the file, and a static
 * lock keeps the public calls from interleaving within the process.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLin.Common;


namespace GalraLin.Common
{
public class PlayerPrefs
{
	static readonly string confPath = "valrinor.conf";
	static object prefLock = new object();

	static void _SetString(string key, string value)
	{
		NZDebug.Verbose("PlayerPrefs::SetString (" + key + ", " + value + ")");
		try
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			if (System.IO.File.Exists(confPath))
			{
				NZDebug.Verbose("valrinor.conf found");
				string str = System.IO.File.ReadAllText(confPath);
				NZDebug.Verbose(str);
				// Every stored value must be a string or null. Any other value makes the cast
				// throw, so the catch logs it and the new value is not written.
				dic = NZJson.JsonToObject<Dictionary<string, object>>(str).ToDictionary(x => x.Key, y => (string)y.Value);
				NZDebug.Verbose((dic == null).ToString());
			}

			dic[key] = value;
			System.IO.File.WriteAllText(confPath, NZJson.ObjectToJson(dic));
		}
		catch (System.Exception e)
		{
			NZDebug.Exception(e);
		}
	}

	static string _GetString(string key, string def)
	{
		if (!System.IO.File.Exists(confPath)) return def;
		try
		{
			string str = System.IO.File.ReadAllText(confPath);
			Dictionary<string, string> dic = NZJson.JsonToObject<Dictionary<string, object>>(str).ToDictionary(x => x.Key, y => (string)y.Value);
			// A missing key, an unreadable file or unparsable text all throw and fall back to def.
			return dic[key];
		}
		catch (System.Exception)
		{
			return def;
		}
	}

	public static void SetString(string key, string value)
	{
		lock (prefLock) _SetString(key, value);
	}

	public static string GetString(string key, string def)
	{
		lock (prefLock) return _GetString(key, def);
	}
}

}
