using System;
using System.IO;
using System.Reflection;

namespace ZenteDex.GameData
{
	/// <summary>
	/// The list of game data tables: every DBC_* class with a _QuotedTableName, each loaded from
	/// its SQL text file Data/&lt;Table&gt;.sql shipped beside the program.
	/// </summary>
	[Serializable]
	public class DBC_SQL_Table_List
	{
		public static string DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

		private static Type[] ms_Tables;

		private static Type[] Tables
		{
			get
			{
				if (ms_Tables == null)
				{
					ms_Tables = Array.FindAll(typeof(DBC_SQL_Table_List).Assembly.GetTypes(),
						t => t.Name.StartsWith("DBC_") && t.GetField("_QuotedTableName") != null && t.GetMethod("LoadByEditor") != null);
				}
				return ms_Tables;
			}
		}

		/// <summary>
		/// Registers each table's SQL text and caches all its rows (DBC_*.LoadByEditor).
		/// </summary>
		public void LoadAll()
		{
			foreach (Type table in Tables)
			{
				string path = Path.Combine(DataFolder, (string)table.GetField("_QuotedTableName").GetValue(null) + ".sql");
				if (!File.Exists(path))
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_SQL_Table_List: {0} Not Found!!!", path));
					continue;
				}

				MethodInfo load = table.GetMethod("LoadByEditor");
				object[] args = load.GetParameters().Length == 1 ? new object[] { File.ReadAllBytes(path) } : new object[] { File.ReadAllBytes(path), true };
				load.Invoke(null, args);
			}
		}

		public void GetAll()
		{
			foreach (Type table in Tables)
			{
				table.GetMethod("GetAll", Type.EmptyTypes).Invoke(null, null);
			}
		}

		public void Clear()
		{
			foreach (Type table in Tables)
			{
				table.GetMethod("Clear", Type.EmptyTypes).Invoke(null, null);
			}
		}
	}
}
