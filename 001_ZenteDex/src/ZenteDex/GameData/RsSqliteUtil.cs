using System;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// SQL text and column readers for the DBC_* tables. List columns hold their values joined by '|'.
	/// </summary>
	public static class RsSqliteUtil
	{
		public static string ToSelectStatement(string columnNames, string tableName, string where = null)
		{
			string sql = "SELECT " + columnNames + " FROM " + tableName;
			if (!string.IsNullOrEmpty(where))
			{
				sql += " WHERE " + where;
			}
			return sql;
		}

		/// <summary>
		/// NULL reads as string.Empty.
		/// </summary>
		public static string GetString(IDataReader dataReader, int index)
		{
			return dataReader.IsDBNull(index) ? string.Empty : dataReader.GetString(index);
		}

		/// <summary>
		/// NULL or empty reads as an empty array.
		/// </summary>
		public static string[] GetStringArray(IDataReader dataReader, int index)
		{
			string text = GetString(dataReader, index);
			return text.Length == 0 ? new string[0] : text.Split('|');
		}

		public static int[] GetIntArray(IDataReader dataReader, int index)
		{
			return Array.ConvertAll(GetStringArray(dataReader, index), int.Parse);
		}

		public static bool[] GetBoolArray(IDataReader dataReader, int index)
		{
			return Array.ConvertAll(GetStringArray(dataReader, index), s => int.Parse(s) != 0);
		}
	}
}
