/*
 * Reads the UIString SQLite table into DBC_UIString objects, each holding one interface text in
 * Korean, English and Japanese, and keeps them in static caches shared by all callers. A lookup by
 * String_ID queries that id once and memoizes the list; GetAll() loads the full table and regroups
 * it by id. Name chooses the text for the current language, and Clear and LoadByEditor reload the
 * caches from given database bytes.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
public class DBC_UIString  : DBC_Base  {

	/// <summary>
	/// Once true, InitDB does nothing, even if the handle it got was null; Clear resets it.
	/// </summary>
	private static bool ms_InitDB;
	private static RsSqliteDB ms_DB;

	private static List< DBC_UIString>		ms_CashedList;
	/// <summary>
	/// String_ID to all rows with that id; empty lists mark ids already queried that matched
	/// nothing.
	/// </summary>
	private static Dictionary< int, List< DBC_UIString> >	ms_CashedDic;
    public DBC_UIString()
    {
    }

	/// <summary>
	/// Create depends on this order: 0 String_ID, then the Korean, English and Japanese texts.
	/// </summary>
	public static string _ColumnNames = "String_ID,Name_Kor,Name_Eng,Name_Jpn";
	public static  string _QuotedTableName = "UIString";
	public static  string _KeyName = "String_ID";

	public int	 String_ID {get; set;}
	public string	 Name_Kor {get; set;}
	public string	 Name_Eng {get; set;}
	public string	 Name_Jpn {get; set;}
    /// <summary>
    /// Falls back to Name_Eng for any other language value; rows made by Create never hold null
    /// here, only empty strings.
    /// </summary>
    public string    Name
    {
        get
        {
            switch (RsLanguage.CurrentLanguage)
            {
                case RsLanguage.eDefine._Kor: return Name_Kor;
                case RsLanguage.eDefine._Eng: return Name_Eng;
                case RsLanguage.eDefine._Jpn: return Name_Jpn;
            }
            return Name_Eng;
        }
    }


	/// <summary>
	/// Prints the id plus the Korean and English texts only; the Japanese text is omitted.
	/// </summary>
	public override string ToString()
	{
		string descString = "DBC_UIString[";
		descString += "String_ID=";
		descString += String_ID.ToString();
		descString += ", ";
		descString += "Name_Kor=";
		if( Name_Kor != null)
		{
			descString += Name_Kor;
		}
		descString += ", ";
		descString += "Name_Eng=";
		if( Name_Eng != null)
		{
			descString += Name_Eng;
		}
		descString += "]";
		
		return descString;
	}

	protected static void InitDB()
	{
		if( !ms_InitDB )
		{
			ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
			ms_InitDB = true;

			if( ms_DB == null )
			{
				RsSqliteDBMgr.Instance.Log( "DBC_UIString:InitDB Failed!!!" );
			}
		}
	}

	/// <summary>
	/// Returns the first matching row or null; IsOutputLog affects only this method's own log.
	/// </summary>
	public static DBC_UIString GetData( int key_String_ID, bool IsOutputLog = true )
	{
		List< DBC_UIString> result = GetAll( key_String_ID);

		if( result != null && result.Count > 0 )
		{
			return result[0];
		}

		if( IsOutputLog )
		{
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_UIString::GetData(String_ID={0})  Failed!!!", key_String_ID ) );
		}

		return null;	
	}

	/// <summary>
	/// Example: id 30 builds String_ID=30, and the result, empty or not, is stored under 30 and
	/// reused on every later call.
	/// </summary>
	public static List< DBC_UIString > GetAll( int key_String_ID )
	{
		if( ms_CashedDic == null)
			ms_CashedDic = new Dictionary< int, List< DBC_UIString> >();
		

		if( ms_CashedDic.ContainsKey(key_String_ID) == false)
		{
			InitDB();
			
			if( ms_DB != null )
			{
				string sqlStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_String_ID ) );
				List< DBC_UIString> resultList = ConvertToList( ms_DB.Execute( sqlStatement ) );

				ms_CashedDic.Add(key_String_ID, resultList);

				return resultList;
			}
		}
		else
		{
			return ms_CashedDic[key_String_ID];
		}
		
		// Only without a database handle; the id is not cached, so the next call ends here again.
		RsSqliteDBMgr.Instance.Log( string.Format( "DBC_UIString::GetAll(String_ID={0})  Failed!!!", key_String_ID ) );
		return null;
	}

	public static List< DBC_UIString > GetAll()
	{	
		if( ms_CashedList == null)
		{
			InitDB();
			
			if( ms_DB != null )
			{
				// SELECT String_ID,Name_Kor,Name_Eng,Name_Jpn FROM UIString;
				string sqlStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName );
				ms_CashedList = ConvertToList( ms_DB.Execute( sqlStatement ) );

				// Replaces the dictionary, discarding per-id entries from earlier single lookups;
				// duplicate ids are grouped in reader order.
				ms_CashedDic = new Dictionary< int, List< DBC_UIString > >();
				 foreach( DBC_UIString data in ms_CashedList )
				 {
					 if( ms_CashedDic.ContainsKey(data.String_ID) == false)
					 {
						 ms_CashedDic.Add(data.String_ID, new List< DBC_UIString>());
					 }
					 
					 ms_CashedDic[data.String_ID].Add(data);
				}

				return ms_CashedList;
			}
		}
		else
		{
			return ms_CashedList;
		}
		
		RsSqliteDBMgr.Instance.Log( string.Format( "DBC_UIString::GetAll()" ) );
		return null;
	}

	private static DBC_UIString ConvertTo( IDataReader dataReader )
	{
		if ( dataReader == null )
		{
			return null;
		}
		
		using ( dataReader )
		{
			if ( dataReader.Read() )
			{
				return Create( dataReader );
			}

			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_UIString::ConvertTo    Failed !!!" ) );
			return null;
		}
	}

	/// <summary>
	/// Null reader gives an empty list; the reader is disposed after the last row.
	/// </summary>
	private static List< DBC_UIString > ConvertToList( IDataReader dataReader )
	{	
		List< DBC_UIString> result = new List< DBC_UIString>();
		
		if( dataReader == null)
		{
			return result;
		}
		
		using ( dataReader )
		{
			while ( dataReader.Read() )
			{
				result.Add( Create( dataReader) );
			}
		}

		return result;
	}

	private static DBC_UIString Create( IDataReader dataReader )
	{
		DBC_UIString result = new DBC_UIString();

		if(!dataReader.IsDBNull(0))
		{
			result.String_ID = dataReader.GetInt32(0);
		}
		
		// A NULL text column is stored as string.Empty.
		if(dataReader.IsDBNull(1))
		{
			result.Name_Kor = string.Empty;
		}
		else
		{
			result.Name_Kor = dataReader.GetString(1);
		}
		
		if(dataReader.IsDBNull(2))
		{
			result.Name_Eng = string.Empty;
		}
		else
		{
			result.Name_Eng = dataReader.GetString(2);
		}
		
		if(dataReader.IsDBNull(3))
		{
			result.Name_Jpn = string.Empty;
		}
		else
		{
			result.Name_Jpn = dataReader.GetString(3);
		}
		return result;
	}

	//////////////////////////////////////////////////
	//Editor
	//////////////////////////////////////////////////
	public static void Clear()
	{
		ms_CashedList = null;
		ms_CashedDic = null;
		ms_DB = null;
		ms_InitDB = false;
	}

	/// <summary>
	/// Force false skips the reload once ms_CashedDic exists, which one GetAll(key) call can cause.
	/// Otherwise it clears, registers the bytes, reads every row via GetAll() and disposes the
	/// database, keeping the rows only in the caches.
	/// </summary>
	public static void LoadByEditor( byte[] bytes, bool force = true )
	{
		if( !force )
		{
			if(ms_CashedDic != null)
				return;
		}

		Clear();
		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );

		if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
		{
			GetAll();
		}
		else
		{
			RsSqliteDBMgr.Instance.Log( "DBC_UIString ResisterDB Failed!!!" );
		}

		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
	}
}
}
