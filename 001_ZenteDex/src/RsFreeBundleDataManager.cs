/*
 * Keeps a lazily created, scene-persistent singleton that loads the free-bundle string table into
 * the shared SQLite manager and hands out rows by string ID. Get instantiates the singleton prefab
 * or, if that fails, a bare GameObject with this component. Unity runs Awake as the component is
 * created, reading the table's .sql text into m_Ref_FreeBundleString, and Get then calls InitData
 * to register those bytes and load all rows. Inst only returns the current instance.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsFreeBundleDataManager : MonoBehaviour
{
    private static RsFreeBundleDataManager m_instance = null;

    protected bool   bInitData = false;
    public bool      IsInitDataDoing { get { return bInitData; } }

    public TextAsset m_Ref_FreeBundleString;
    private static bool m_Instancing = false;

    public static RsFreeBundleDataManager Inst
    {
        get { return m_instance; }
    }

    public static RsFreeBundleDataManager Get
    {
        get
        {
            if (m_instance == null && !m_Instancing)
            {
                // Set before creation so a Get reached during creation or InitData cannot start a
                // second instance. It is never reset, so once OnApplicationQuit nulls the
                // instance, Get keeps returning null.
                m_Instancing = true;

                GameObject freeBundle = RsUtil.PrefabToGameObject("Singleton/RsFreeBundleDataManager", false);

                if (freeBundle == null)
                {
                    freeBundle = new GameObject();

                    freeBundle.name = "RsFreeBundleDataManager";
                    freeBundle.AddComponent<RsFreeBundleDataManager>();

                    m_instance = freeBundle.GetComponent<RsFreeBundleDataManager>();
                    m_instance.InitData();

                    DontDestroyOnLoad(freeBundle);
                }
                else
                {
                    m_instance = freeBundle.GetComponent<RsFreeBundleDataManager>();
                    m_instance.InitData();

                    DontDestroyOnLoad(freeBundle);
                }
            }

            return m_instance;
        }
    }

    public void OnApplicationQuit()
    {
        m_instance = null;
    }

    public void InitData()
    {
        bInitData = true;

        // A registration failure is only logged; GetAll still runs afterwards.
        if(m_Ref_FreeBundleString == null ||
            !RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FreeBundleString._QuotedTableName, m_Ref_FreeBundleString.bytes))
        {
            Debug.LogError("DBC_Ref_FreeBundleString ResisterDB Failed!!!");
        }

        DBC_FreeBundleString.GetAll();

        bInitData = false;
    }

    public DBC_FreeBundleString GetStringData(Ref_FreeBundleString stringID, bool bMake = false)
    {
        return DBC_FreeBundleString.GetData((int)stringID, true);
    }

    void Awake()
    {
        // The prefab's string table asset: the table's SQL text shipped in Data/.
        m_Ref_FreeBundleString = new TextAsset(System.IO.File.ReadAllText(System.IO.Path.Combine(DBC_SQL_Table_List.DataFolder, DBC_FreeBundleString._QuotedTableName + ".sql")));
    }
}
