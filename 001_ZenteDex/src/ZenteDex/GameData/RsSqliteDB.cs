/*
 * Wraps one SQLite connection to an in-memory database. Create builds and fills it from a SQL
 * script, Execute runs queries on it, and Dispose closes it.
 */
using System;
using System.Data;
using Microsoft.Data.Sqlite;

namespace ZenteDex.GameData
{
	/// <summary>
	/// One table's in-memory SQLite database. After Dispose, Execute returns null.
	/// </summary>
	public class RsSqliteDB : IDisposable
	{
		private string m_Name;
		private SqliteConnection m_Connection;

		/// <summary>
		/// Runs the SQL text into a new in-memory database; returns null and logs on failure.
		/// </summary>
		public static RsSqliteDB Create(string name, string sqlText)
		{
			var db = new RsSqliteDB();
			db.m_Name = name;
			// An in-memory database exists only while this connection stays open, so Dispose also
			// discards the data.
			db.m_Connection = new SqliteConnection("Data Source=:memory:");
			try
			{
				db.m_Connection.Open();
				// The whole script runs as one command in one transaction, committed only after
				// ExecuteNonQuery succeeds.
				using (SqliteTransaction transaction = db.m_Connection.BeginTransaction())
				using (SqliteCommand command = db.m_Connection.CreateCommand())
				{
					command.Transaction = transaction;
					command.CommandText = sqlText;
					command.ExecuteNonQuery();
					transaction.Commit();
				}
				return db;
			}
			catch (SqliteException e)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("RsSqliteDB.Create({0}) Failed!!! {1}", name, e.Message));
				db.Dispose();
				return null;
			}
		}

		public IDataReader Execute(string sql)
		{
			if (m_Connection == null)
			{
				return null;
			}

			try
			{
				SqliteCommand command = m_Connection.CreateCommand();
				command.CommandText = sql;
				// The caller owns the returned reader and must dispose it; ConvertToList does so.
				return command.ExecuteReader();
			}
			catch (SqliteException e)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("RsSqliteDB.Execute({0}) Failed!!! {1} [{2}]", m_Name, e.Message, sql));
				return null;
			}
		}

		public void Dispose()
		{
			if (m_Connection != null)
			{
				m_Connection.Dispose();
				// Nulling the field makes a second Dispose a no-op.
				m_Connection = null;
			}
		}
	}
}
