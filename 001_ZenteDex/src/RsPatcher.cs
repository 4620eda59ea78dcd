using ZenteDex.GameContext;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;


public class RsPatcher : MonoBehaviour
{
    ///////////////////////////////////////////////////////////////////////////////////////////////////
    // variables

    static private      RsPatcher   m_instance                  = null;

    public static       string      mPatchURL                   = "http://203.0.113.10:8802/patch/";
                        string      ppath                       = null;
                        byte[]      buff                        = null;
    [HideInInspector]   public      int         downSuccessCount            = 0;
                        int         downFailCount               = 0;
    [HideInInspector]   public      WWW         www                 = null;
    [HideInInspector]   public      int         fDownCompleteCount          = 0;
    [HideInInspector]   public      int         nDownNeedFileCount          = 0;
    [HideInInspector]   public      float       fCurDownprogress            = 0.0f;
    [HideInInspector]   public      float       fFilePercentage             = 0.0f;
    [HideInInspector]   public      bool        bDownLoading                = false;

                        List<PatchInfo>             FtpPatchInfo            = new List<PatchInfo>();                 List<string>               Downfilenames               = new List<string>();
    public              eAssetBuldleLoadType        EditAssetBuldleLoadType;

                        float       TotalFileSize               = 0;


                        bool        mEnableDownLoad             = false;

    ///////////////////////////////////////////////////////////////////////////////////////////////////
    // func
    //target CDN addresses.

    public string PatchURL
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android :
                return RsPlatformMgr.Get.CDNAddress1;
                case RuntimePlatform.IPhonePlayer:
                return RsPlatformMgr.Get.CDNAddress2;
            }

            RsDebug.LogError(eRsDebug.Valrinor, string.Format("RsPlatformMgr.CDNAddress platform fail ({0})", Application.platform.ToString()));
            return string.Empty;
        }
    }

    public static RsPatcher Instance
    {
        get
        {
            if ( m_instance == null )
            {
                GameObject go = RsUtil.PrefabToGameObject( "Singleton/RsPatcher", eBundleNameType.None, usePrefabUtility : false );

                if ( go == null )
                {
                    go = new GameObject();

                    go.name = "RsPatcher";
                    go.AddComponent< RsPatcher >();

                    m_instance = go.GetComponent< RsPatcher >();

                    DontDestroyOnLoad( go );
                }
                else
                {
                    m_instance = go.GetComponent< RsPatcher >();

                    DontDestroyOnLoad( go );
                }
            }
            
            return m_instance;
        }
    }


    void Awake()
    {
        if ( m_instance == null )
        {
            m_instance = this;
        }

        ppath                   = Application.persistentDataPath;
        IsPatchStartCoroutine   = true;
    }
    
    
    void OnDestroy()
    {
        if ( m_instance == this )
        {
            m_instance = null;
        }
    }
    //Patch information setting start
    public IEnumerator PatchCheck()
    {
        yield return StartCoroutine(LoadPatchVersionInfo());

        if(EnableDownLoad)
            LocalFileCheck();
    }

    public bool EnableDownLoad
    {
        get { return mEnableDownLoad; }
        set { mEnableDownLoad = value; }
    }

    public int DownLoadFileCount
    {
        get { return Downfilenames.Count; }
    }

    public bool CheckDiskSpace()
    {
        RsDebug.Log(eRsDebug.Patch, "RsPatcher.CheckDiskSpace");

        int freeDisk = 0;        
        int availableMB = 0;
        int freeMB = 0;
        int totalMB = 0;

        string Path = Application.persistentDataPath;
        availableMB = i_disk.info(Path, 0);
        freeMB = i_disk.info(Path, 1);
        totalMB = i_disk.info(Path, 2);
        
        freeDisk = availableMB;
                
        RsDebug.Log(eRsDebug.Patch, string.Format("RsPatcher.CheckDiskSpace availableMB : {0}", availableMB));
        RsDebug.Log(eRsDebug.Patch, string.Format("RsPatcher.CheckDiskSpace freeMB : {0}", freeMB));
        RsDebug.Log(eRsDebug.Patch, string.Format("RsPatcher.CheckDiskSpace totalMB : {0}", totalMB));

        RsDebug.Log(eRsDebug.Patch, string.Format("RsPatcher.CheckDiskSpace() DEVICE_SPARE_DISC({0}) freeDisk({1})", RsServerConstants.Get.DEVICE_SPARE_DISC, freeDisk));
        
        if(RsServerConstants.Get.DEVICE_SPARE_DISC > freeDisk)
        {
            return false;
        }

        return true;
    }

    public void PatchDownStart()
    {
        StartCoroutine(PatchDown());
    }

    public IEnumerator PatchDown()
    {
        IsPatchStartCoroutine = true;

        if (Downfilenames.Count != 0)
        {
            fFilePercentage = nDownNeedFileCount / 1f;
            yield return StartCoroutine( DownStart() );
        }

        IsPatchStartCoroutine = false;
    }

    public void Finish()
    {
        UnityEngine.Object.DestroyObject(gameObject);
    }


    IEnumerator LoadPatchVersionInfo()
    {
        FtpPatchInfo.Clear();

        string url =  PatchURL + "Patch.xml";
        RsDebug.LogWarning(eRsDebug.Patch, string.Format("LoadPatchVersionInfo DownLoad Path Url {0}",url));

        www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            fCurDownprogress = 1;

            string outpath = ppath + "/Patch.xml";
            File.WriteAllBytes(outpath, www.bytes);

            string filePath = outpath;

            if(File.Exists (filePath))
            {
                RsLocalUserConfigData configData = RsNetConstants.LoadXml<RsLocalUserConfigData> (filePath);
                FtpPatchInfo = ZenteDex.Network.RsNetFunction.ToObject<List<PatchInfo>> (configData.userInfoDB_json);
            }

            File.Delete (outpath);
            EnableDownLoad = true;
        }
        else
        {
            EnableDownLoad = false;
            RsDebug.LogError(eRsDebug.Patch, string.Format("LoadPatchVersionInfo DownLoad Failed {0}" , url));

            RsString.MsgBox(Ref_FreeBundleString.Patch_Failed, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.BTN1)
                {
                    RsUtil.ApplicationQuit();                  
                }

            });
        }

        www.Dispose();
        www = null;

    }

    private  void LocalFileCheck()
    {
        TotalFileSize = 0;
        for(int i=0; i < FtpPatchInfo.Count; i++)
        {
            PatchInfo fileinfo = FtpPatchInfo[i];

            string localmd5 = GetLocAssetBundleMD5(fileinfo.FileName);

            if(fileinfo.ABMD5 != localmd5)
            {
                TotalFileSize += fileinfo.FileSize;

                Downfilenames.Add(fileinfo.FileName);
                RsDebug.Log( eRsDebug.Patch, string.Format("DownLoadFile Add {0}", fileinfo.FileName));

            }
        }

        nDownNeedFileCount = Downfilenames.Count;
    }


    private  string GetLocAssetBundleMD5(string filename)
    {
        filename = filename.Replace(".lzma", string.Empty);

        string LocalPath = ppath + "/" + filename;

        if(!IsInPatchFolder(LocalPath) || !File.Exists(LocalPath))
        {
            return string.Empty;
        }
        
        byte[] bytes = File.ReadAllBytes(LocalPath);

        return RsUtil.Md5Sum(bytes);
    }

    private bool IsInPatchFolder(string filePath)
    {
        string basePath = Path.GetFullPath(string.IsNullOrEmpty(ppath) ? "." : ppath)
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(filePath);

        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    private  bool FileMD5Compare(string filename , byte[] bytes)
    {
        for (int i = 0; i < FtpPatchInfo.Count; i++)
        {
            PatchInfo fileinfo = FtpPatchInfo[i];

            if (fileinfo.FileName == filename)
            {
                if (fileinfo.LzmaMD5 == RsUtil.Md5Sum(bytes))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    IEnumerator DownStart()
    {
        downFailCount       = 0;
        downSuccessCount    = 0;
        bDownLoading        = true;

        for (int i = 0; i < Downfilenames.Count; ++i )
        {
            yield return StartCoroutine( DownloadFile( Downfilenames[ i ], i + 1 ) );
        }
    }

    IEnumerator DownloadFile( string filename, int nIndex )
    {
        string _url = PatchURL + filename;

        www = new WWW( _url );

        fCurDownprogress = 0;

        ZenteDex.GameContext.CDLoading.Get.TipDesc = RsString.Get( Ref_FreeBundleString.Loading_Download, string.Format( "{0} / {1}", nIndex, Downfilenames.Count ) );

        yield return www;

        if ( www.error == null )
        {
            fCurDownprogress = 1;

            if ( FileMD5Compare( filename, www.bytes ) && lzma.decompressBuffer( www.bytes, ref buff, true, 0 ) == 0 )
            {
                filename = filename.Replace( ".lzma", string.Empty ).ToLower();

                string FilePath = ppath + "/" + filename;

                if ( !IsInPatchFolder( FilePath ) )
                {
                    RsDebug.LogError( eRsDebug.Patch, string.Format( "Invalid patch file name <{0}>", filename ) );
                }
                else
                {
                    if ( File.Exists( FilePath ) )
                    {
                        File.Delete( FilePath );
                    }

                    File.WriteAllBytes( FilePath, buff );
                }
            }
            else
            {
                RsDebug.LogError( eRsDebug.Patch, string.Format( "Error decompressing www.bytes to buffer <{0}>", filename ) );
            }
            downSuccessCount++;
        }
        else
        {
            RsDebug.LogError( eRsDebug.Patch, www.error );
            downFailCount++;
        }
        fDownCompleteCount++;

        www.Dispose();
        www = null;
    }


    private bool                        IsPatchStartCoroutine       = true;

    
    public bool IsDownLoading()
    {
        if(IsPatchStartCoroutine) return true;

        if (nDownNeedFileCount == fDownCompleteCount)
        {
            return bDownLoading = false;
        }
        else
        {
            return bDownLoading = true;
        }
    }

    private void SaveLocalVersionInfo()
    {
        string LocalPath = Application.persistentDataPath + "/LocalPatch.xml";

        RsLocalUserConfigData configData = new RsLocalUserConfigData ();

        configData.userInfoDB_json = ZenteDex.Network.RsNetFunction.ToJson (FtpPatchInfo);

        RsNetConstants.SaveXml (LocalPath, configData);
    }

    #region UnitTest
#if UNITY_EDITOR
    [Range(1.0f, 3.0f)]
    public float unit_pos;
    public bool unit_bundle_pre_cache;
    public eAssetBuldleLoadType unit_assetBuldleLoadType;
#endif
    #endregion UnitTest
}
