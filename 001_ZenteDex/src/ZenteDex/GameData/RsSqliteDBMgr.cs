using System.Collections.Generic;
using System.Text;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Keeps one in-memory SQLite database per game data table, each built from the table's SQL
	/// text, and routes the data layer's messages to the log hooks.
	/// </summary>
	public class RsSqliteDBMgr
	{
		public delegate void Func_Log(string message);

		public static Func_Log m_LogFunc_Normal = UnityEngine.Debug.Log;
		public static Func_Log m_LogFunc_Warning = UnityEngine.Debug.LogWarning;
		public static Func_Log m_LogFunc_Error = UnityEngine.Debug.LogError;

		private static RsSqliteDBMgr ms_Instance;
		private Dictionary<string, RsSqliteDB> m_DBs = new Dictionary<string, RsSqliteDB>();

		public static bool IsInstancing { get { return ms_Instance != null; } }

		public static RsSqliteDBMgr Instance
		{
			get
			{
				if (ms_Instance == null)
				{
					ms_Instance = new RsSqliteDBMgr();
				}
				return ms_Instance;
			}
		}

		/// <summary>
		/// bytes is the table's SQL text (UTF-8). An earlier database of the same name is replaced.
		/// </summary>
		public bool ResisterDBFile(string name, byte[] bytes)
		{
			DisposeDB(name);
			if (bytes == null || bytes.Length == 0)
			{
				Log(string.Format("RsSqliteDBMgr.ResisterDBFile({0}) No Data!!!", name));
				return false;
			}

			RsSqliteDB db = RsSqliteDB.Create(name, Encoding.UTF8.GetString(bytes));
			if (db == null)
			{
				return false;
			}
			m_DBs.Add(name, db);
			return true;
		}

		public RsSqliteDB GetDB(string name)
		{
			RsSqliteDB db;
			m_DBs.TryGetValue(name, out db);
			return db;
		}

		public void DisposeDB(string name)
		{
			RsSqliteDB db;
			if (m_DBs.TryGetValue(name, out db))
			{
				db.Dispose();
				m_DBs.Remove(name);
			}
		}

		public void Clear()
		{
			foreach (RsSqliteDB db in m_DBs.Values)
			{
				db.Dispose();
			}
			m_DBs.Clear();
		}

		/// <summary>
		/// Every caller reports a failure, so the message goes to the error hook.
		/// </summary>
		public void Log(string message)
		{
			if (m_LogFunc_Error != null)
			{
				m_LogFunc_Error(message);
			}
		}
	}
}
