/*
 * Reads the TutorialString SQLite table into DBC_TutorialString objects that carry one text per
 * language and caches them statically. GetData and GetAll(key) fetch a single id on demand and
 * remember the result, while GetAll() reads every row once and regroups them by id. The Name
 * property picks the text for the current language, and Clear and LoadByEditor reset and refill
 * the caches from database bytes.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
public class DBC_TutorialString  : DBC_Base  {

	/// <summary>
	/// Guards InitDB so the handle is requested once; a null result is kept until Clear.
	/// </summary>
	private static bool ms_InitDB;
	private static RsSqliteDB ms_DB;

	private static List< DBC_TutorialString>		ms_CashedList;
	/// <summary>
	/// Id to rows; after a per-key query the entry exists even when the list is empty, so repeat
	/// lookups skip the database.
	/// </summary>
	private static Dictionary< int, List< DBC_TutorialString> >	ms_CashedDic;
    public DBC_TutorialString()
    {
    }

	/// <summary>
	/// Column positions used by Create: 0 is the id, 1 to 3 are the Korean, English and Japanese
	/// texts.
	/// </summary>
	public static string _ColumnNames = "TutorialStringId,Name_Kor,Name_Eng,Name_Jpn";
	public static  string _QuotedTableName = "TutorialString";
	public static  string _KeyName = "TutorialStringId";

	public int	 TutorialStringId {get; set;}
	public string	 Name_Kor {get; set;}
	public string	 Name_Eng {get; set;}
	public string	 Name_Jpn {get; set;}
    /// <summary>
    /// Any language value other than the three listed falls back to Name_Eng; for rows built by
    /// Create, a NULL column comes back as an empty string rather than null.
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
	/// Name_Jpn is not included; a null Korean or English text prints as nothing after its label.
	/// </summary>
	public override string ToString()
	{
		string descString = "DBC_TutorialString[";
		descString += "TutorialStringId=";
		descString += TutorialStringId.ToString();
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
				RsSqliteDBMgr.Instance.Log( "DBC_TutorialString:InitDB Failed!!!" );
			}
		}
	}

	/// <summary>
	/// First row for the id, or null when nothing matched or no database exists; IsOutputLog
	/// silences only this log line.
	/// </summary>
	public static DBC_TutorialString GetData( int key_TutorialStringId, bool IsOutputLog = true )
	{
		List< DBC_TutorialString> result = GetAll( key_TutorialStringId);

		if( result != null && result.Count > 0 )
		{
			return result[0];
		}

		if( IsOutputLog )
		{
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialString::GetData(TutorialStringId={0})  Failed!!!", key_TutorialStringId ) );
		}

		return null;	
	}

	/// <summary>
	/// Example: id 12 runs the filter TutorialStringId=12 and stores the list under 12, so asking
	/// for 12 again costs no query even if it was empty.
	/// </summary>
	public static List< DBC_TutorialString > GetAll( int key_TutorialStringId )
	{
		if( ms_CashedDic == null)
			ms_CashedDic = new Dictionary< int, List< DBC_TutorialString> >();
		

		if( ms_CashedDic.ContainsKey(key_TutorialStringId) == false)
		{
			InitDB();
			
			if( ms_DB != null )
			{
				string sqlStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_TutorialStringId ) );
				List< DBC_TutorialString> resultList = ConvertToList( ms_DB.Execute( sqlStatement ) );

				ms_CashedDic.Add(key_TutorialStringId, resultList);

				return resultList;
			}
		}
		else
		{
			return ms_CashedDic[key_TutorialStringId];
		}
		
		// Only reached when the handle is null, in which case nothing is cached for the id.
		RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialString::GetAll(TutorialStringId={0})  Failed!!!", key_TutorialStringId ) );
		return null;
	}

	public static List< DBC_TutorialString > GetAll()
	{	
		if( ms_CashedList == null)
		{
			InitDB();
			
			if( ms_DB != null )
			{
				// SELECT TutorialStringId,Name_Kor,Name_Eng,Name_Jpn FROM TutorialString;
				string sqlStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName );
				ms_CashedList = ConvertToList( ms_DB.Execute( sqlStatement ) );

				// The fresh dictionary drops every entry added earlier by GetAll(key).
				ms_CashedDic = new Dictionary< int, List< DBC_TutorialString > >();
				 foreach( DBC_TutorialString data in ms_CashedList )
				 {
					 if( ms_CashedDic.ContainsKey(data.TutorialStringId) == false)
					 {
						 ms_CashedDic.Add(data.TutorialStringId, new List< DBC_TutorialString>());
					 }
					 
					 ms_CashedDic[data.TutorialStringId].Add(data);
				}

				return ms_CashedList;
			}
		}
		else
		{
			return ms_CashedList;
		}
		
		RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialString::GetAll()" ) );
		return null;
	}

	private static DBC_TutorialString ConvertTo( IDataReader dataReader )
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

			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialString::ConvertTo    Failed !!!" ) );
			return null;
		}
	}

	/// <summary>
	/// A null reader yields an empty list; otherwise every row is read and the reader is disposed.
	/// </summary>
	private static List< DBC_TutorialString > ConvertToList( IDataReader dataReader )
	{	
		List< DBC_TutorialString> result = new List< DBC_TutorialString>();
		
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

	private static DBC_TutorialString Create( IDataReader dataReader )
	{
		DBC_TutorialString result = new DBC_TutorialString();

		if(!dataReader.IsDBNull(0))
		{
			result.TutorialStringId = dataReader.GetInt32(0);
		}
		
		// NULL text columns become string.Empty, so Name and ToString see empty text instead of
		// null.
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
	/// With force false an existing ms_CashedDic, even one made by a single lookup, stops the
	/// reload. Otherwise the table is re-registered from the bytes, fully loaded through GetAll()
	/// and disposed, leaving the rows in the static caches.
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
			RsSqliteDBMgr.Instance.Log( "DBC_TutorialString ResisterDB Failed!!!" );
		}

		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
	}
}
}
