/*
 * Loads images from URLs once per URL and shares each result among all callers, backed by a JPEG
 * disk cache whose index is kept in an XML file. A lazily created singleton that survives scene
 * loads owns two maps: per-URL load records, which collect waiting UI loaders and callbacks, and
 * cache records keyed by URL. A request first checks the cache, reading the file from disk when
 * needed. Otherwise it starts a retrying download coroutine, and a successful download writes the
 * image back into the cache through its load record. Index changes set a dirty flag that Update
 * saves on the next frame, and the index is also saved on quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System;
using System.Linq;
using ZenteDex.Network;

public partial class RsUrlImageLoadManager : MonoBehaviour
{
    private const int CASHING_IMAGE_DELETE_MINUTES = 3;
    /// <summary>
    /// Cache records whose last use is older than this many days are dropped, and their files
    /// deleted, when LoadCashingImageList runs.
    /// </summary>
    private const int CASHING_IMAGE_DELETE_DAYS = 30; // 30일
    /// <summary>
    /// Total attempts, including the first; with 1.5 s waits, a URL that keeps failing makes three
    /// requests with two pauses between them.
    /// </summary>
    private const int MAX_TRY_COUNT = 3; // 3번 시도
    private const float RETRY_WAIT_SECONDS = 1.5f;

    /// <summary>
    /// Never reset, so after OnApplicationQuit clears the instance, Get returns null instead of
    /// building a new manager.
    /// </summary>
    private static bool m_Instancing = false;
	private static RsUrlImageLoadManager m_instance = null;
    private string CashingFolderPath;
    private string CashingListXmlFilePath;
    
    public static RsUrlImageLoadManager Get
    {
        get
        {
            if (m_instance == null && !m_Instancing)
            {
                m_Instancing = true;
                GameObject mgrObj = new GameObject();
                mgrObj.name = "RsUrlImageLoadManager";
                mgrObj.AddComponent<RsUrlImageLoadManager>();
                m_instance = mgrObj.GetComponent<RsUrlImageLoadManager>();
                DontDestroyOnLoad(mgrObj);
            }
            return m_instance;
        }
    }
    
    /// <summary>
    /// Saves directly rather than relying on the dirty flag, since Update may not run again after
    /// quit.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveCashingImageList();

        m_instance = null;
    }
    
    void Awake()
    {
        // Both paths must be set before LoadCashingImageList, which reads them; the list is loaded
        // inside Awake, so it is ready as soon as Get returns.
        CashingFolderPath = RsUtil.pathForDocumentsFile(  Constants.FOLDER_IMAGECASHING );
        CashingListXmlFilePath = RsUtil.pathForDocumentsFile( Constants.FILE_IMAGECASHING_LIST );

        LoadCashingImageList();
    }


    // loading된 ImageLoadInfo 목록
    // key = imageUrl, value = load형태, 연결된 Loader정보
    private Dictionary<string, RsImageUrlLoadInfo> LoadInfoDic = new Dictionary<string, RsImageUrlLoadInfo>();

    // 저장된 이미지 정보
    // key = imageUrl, value = 캐싱이미지 정보
    private Dictionary<string, RsImageCashingFileInfo> CashingFileDic = new Dictionary<string, RsImageCashingFileInfo>();
    /// <summary>
    /// Set on every index change; Update saves once and clears it, so several changes in one frame
    /// cost a single write.
    /// </summary>
    private bool IsDirtyCashingImageList;


    void Update()
    {
        if (IsDirtyCashingImageList)
        {
            SaveCashingImageList();
            IsDirtyCashingImageList = false;
        }
    }

    /// <summary>
    /// With IsDeleteKey the whole load record is dropped too, so the next request for that URL
    /// starts again from the cache or a new download.
    /// </summary>
    public void UnRegisterUILoader(string imageUrl, RsUIUrlImageLoader loader, bool IsDeleteKey = false)
    {
        if (string.IsNullOrEmpty(imageUrl))
            return ;

        RsImageUrlLoadInfo info = null;
        if (LoadInfoDic.TryGetValue(imageUrl, out info))
        {
            info.RemoveLoader(loader);
        }

        if (IsDeleteKey && LoadInfoDic.ContainsKey(imageUrl))
        {
            LoadInfoDic.Remove(imageUrl);
        }
    }

    public void RegisterUILoader(string imageUrl, RsUIUrlImageLoader loader)
    {
        if (string.IsNullOrEmpty(imageUrl))
        {
            return;
        }
        if (loader == null)
        {
            return;
        }

        RsImageUrlLoadInfo info = null;
        if (!LoadInfoDic.TryGetValue(imageUrl, out info))
        {
            info = new RsImageUrlLoadInfo(imageUrl);

            // Only a URL with no load record consults the disk cache; an existing record, even a
            // Failed one, is reused as it is.
            Texture2D tex = GetCashingImage(imageUrl);
            if (tex == null)
            {
                // The loader is queued and the record registered before the coroutine starts, so
                // later requests for this URL join this download instead of starting another.
                info.AddLoader( loader );
                LoadInfoDic.Add(imageUrl, info);

                StartCoroutine(_LoadImageByWWW(info));
            }
            else
            {
                // State and texture are set before AddLoader, so the loader receives the texture
                // at once instead of being queued for a download that never starts.
                info.CurrentState = RsImageUrlLoadInfo.eState.Complete;
                info.ImageTex = tex;

                LoadInfoDic.Add(imageUrl, info);
                info.AddLoader(loader);
            }
        }
        else
        {
            info.AddLoader(loader);
        }
    }

    /// <summary>
    /// Follows the same flow as RegisterUILoader, but the waiter is a callback that receives the
    /// load record on success or null on failure.
    /// </summary>
    public void LoadImage(string imageUrl, RsImageUrlLoadInfo._OnLoadFinish func)
    {
        if (string.IsNullOrEmpty(imageUrl))
        {
            return;
        }

        RsImageUrlLoadInfo info = null;
        if (!LoadInfoDic.TryGetValue(imageUrl, out info))
        {
            info = new RsImageUrlLoadInfo(imageUrl);

            Texture2D tex = GetCashingImage(imageUrl);
            if (tex == null)
            {
                info.AddFunc(func);
                LoadInfoDic.Add(imageUrl, info);

                StartCoroutine(_LoadImageByWWW(info));
            }
            else
            {
                info.CurrentState = RsImageUrlLoadInfo.eState.Complete;
                info.ImageTex = tex;

                LoadInfoDic.Add(imageUrl, info);
                info.AddFunc(func);
            }
        }        
        else
        {
            info.AddFunc(func);
        }
    }

    // 로딩만 시킴.
    public void LoadImage(string imageUrl)
    {
        if (string.IsNullOrEmpty(imageUrl))
        {
            return;
        }

        RsImageUrlLoadInfo info = null;
        // Unlike the other overloads, this one skips the disk cache and downloads whenever the URL
        // has no record; an existing record is left untouched.
        if (!LoadInfoDic.TryGetValue(imageUrl, out info))
        {
            info = new RsImageUrlLoadInfo(imageUrl);

            LoadInfoDic.Add(imageUrl, info);

            StartCoroutine(_LoadImageByWWW(info));
        }
    }

    /// <summary>
    /// True only for a record that reached Complete or Failed; a URL that was never requested reads
    /// as not finished.
    /// </summary>
    public bool IsLoadingFinished(string imageUrl)
    {
        RsImageUrlLoadInfo info = null;
        if (LoadInfoDic.TryGetValue(imageUrl, out info))
        {
            if (info.CurrentState == RsImageUrlLoadInfo.eState.Complete
                || info.CurrentState == RsImageUrlLoadInfo.eState.Failed )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null for an unknown URL as well as for a record that is still downloading or has
    /// failed.
    /// </summary>
    public Texture2D GetLoadedImage(string imageUrl)
    {
        RsImageUrlLoadInfo info = null;
        if (LoadInfoDic.TryGetValue(imageUrl, out info))
        {
            return info.ImageTex;
        }
        return null;
    }

    IEnumerator _LoadImageByWWW( RsImageUrlLoadInfo loadInfo )
    {
        if (loadInfo != null)
        {
            string imageURL = loadInfo.ProfileImageURL;
            loadInfo.TryCount = 0;
            loadInfo.CurrentState = RsImageUrlLoadInfo.eState.Downloading;

            bool isTry = true;
            while (isTry)
            {
                loadInfo.TryCount++;
                // With MAX_TRY_COUNT 3: attempts 1 and 2 leave isTry true and wait after a
                // failure, while attempt 3 sets it false, so a third failure goes to
                // OnLoadFinished and marks the record Failed.
                isTry = loadInfo.TryCount < MAX_TRY_COUNT ? true : false;

                using (WWW wwwPhoto = new WWW(imageURL))
                {
                    yield return wwwPhoto;

                    if (wwwPhoto.error == null && wwwPhoto.texture != null)
                    {
                        // Called inside the using block because OnLoadFinished still reads the
                        // request's texture; the break then leaves the loop and disposes the
                        // request.
                        loadInfo.OnLoadFinished(wwwPhoto);
                        break;
                    }
                    else
                    {
                        if (isTry)
                        {
                            yield return new WaitForSeconds(RETRY_WAIT_SECONDS);
                        }
                        else
                        {
                            loadInfo.OnLoadFinished(wwwPhoto);
                        }
                    }
                }
            }
        }
    }
    
    public void LoadCashingImageList()
    {
        CashingFileDic.Clear();

        if (!Directory.Exists(CashingFolderPath))
        {
            Directory.CreateDirectory(CashingFolderPath);
        }

        if (File.Exists(CashingListXmlFilePath))
        {
            bool IsDirty = false;

            var cashList = RsNetConstants.LoadXml<RsImageCashingList>(CashingListXmlFilePath);
            // If the XML cannot be loaded, the index stays empty and every image is downloaded
            // again.
            if (cashList == null)
                return;

            foreach (var file in cashList.CashingFileInfo)
            {
                if (string.IsNullOrEmpty(file.ImageUrl) )
                    continue;

                var timeSpan = RsTimeSystem.UtcNow - file.LastUseTime;
                // TotalDays is fractional, so a record last used 30.5 days ago already exceeds 30
                // and is removed.
                if (timeSpan.TotalDays > CASHING_IMAGE_DELETE_DAYS )
                {
                    string imageFullPath = GetSaveImageFullPath(file.FilePath);
                    try
                    {
                        if (File.Exists(imageFullPath))
                        {
                            File.Delete(imageFullPath);
                            IsDirty = true;
                        }
                        // The record is dropped when the file is deleted or was already missing,
                        // but only a deletion sets IsDirty; if Delete throws, the catch logs the
                        // error and the record is kept.
                        continue;
                    }
                    catch (Exception ex)
                    {
                        RsDebug.LogError(string.Format("RsUrlImageLoadManager.LoadCahingImageList [ delete failed. imageUrl = {0}, filePath = {1}, ex = {2} ]"
                            , file.ImageUrl, imageFullPath, ex.ToString()));
                    }
                }

                // Indexer assignment means a URL listed twice keeps its later record instead of
                // throwing.
                CashingFileDic[file.ImageUrl] = file;
            }

            if (IsDirty)
            {
                SaveCashingImageList();
            }
        }
    }

    /// <summary>
    /// Writes every record currently held, including those added this session; the texture field is
    /// left out of the XML.
    /// </summary>
    public void SaveCashingImageList()
    {
        if (!Directory.Exists(CashingFolderPath))
        {
            Directory.CreateDirectory(CashingFolderPath);
        }
        

        // 정보 저장
        var cashInfoList = new RsImageCashingList();
        cashInfoList.CashingFileInfo = CashingFileDic.Values.ToList();
        RsNetConstants.SaveXml<RsImageCashingList>(CashingListXmlFilePath, cashInfoList);        
    }

    /// <summary>
    /// filePath is relative to the cache folder and joined with '/'.
    /// </summary>
    public string GetSaveImageFullPath(string filePath)
    {
        return string.Format("{0}/{1}", CashingFolderPath, filePath);
    }

    public void ApplyURlImageLoadInfo(string imageUrl, Texture2D tex)
    {
        RsImageUrlLoadInfo loadInfo;
        if (!LoadInfoDic.TryGetValue(imageUrl, out loadInfo))
        {
            loadInfo = new RsImageUrlLoadInfo(imageUrl);

            LoadInfoDic.Add(imageUrl, loadInfo);
        }

        // With a texture, OnSettingTexture notifies waiters and caches the image; with null the
        // record is only marked Failed, and waiters already queued are not called.
        loadInfo.CurrentState = (tex != null) ? RsImageUrlLoadInfo.eState.Complete : RsImageUrlLoadInfo.eState.Failed;
        if (tex != null)
        {
            loadInfo.OnSettingTexture(tex);
        }
    }

    public void AddCashingImage(string imageUrl, Texture2D tex)
    {
        if (string.IsNullOrEmpty(imageUrl))
            return;

        // A URL that already has a cache record is not written again.
        if ( !CashingFileDic.ContainsKey( imageUrl ) )
        {
            if (!Directory.Exists(CashingFolderPath))
            {
                Directory.CreateDirectory(CashingFolderPath);
            }
            
            var newInfo = new RsImageCashingFileInfo();
            newInfo.ImageUrl = imageUrl;
            // The absolute hash value is followed by a new GUID, so file names stay distinct even
            // when two URLs share a hash.
            newInfo.FilePath = string.Format("{0}-{1}.jpg", Math.Abs(imageUrl.GetHashCode()).ToString(), Guid.NewGuid().ToString() );
            newInfo.Tex = tex;
            newInfo.LastUseTime = RsTimeSystem.UtcNow;

            // 실제내용 캐싱
            string imageFullPath = GetSaveImageFullPath(newInfo.FilePath);
            using (FileStream fs = File.Create(imageFullPath))
            {
                // JPEG at quality 80 keeps no alpha channel, so transparent areas come back opaque
                // when read from the cache.
                var byteArray = tex.EncodeToJPG(80);
                fs.Write(byteArray, 0, byteArray.Length);
            }
            

            // The record is added only after the file has been written, so a failed write leaves
            // no entry pointing at a missing file.
            CashingFileDic[imageUrl] = newInfo;
            IsDirtyCashingImageList = true;
        }
    }

    public Texture2D GetCashingImage(string imageUrl)
    {
        if (string.IsNullOrEmpty(imageUrl))
            return null;

        RsImageCashingFileInfo fileInfo;
        // A record without an in-memory texture is read from disk once; afterwards the texture on
        // the record is returned directly.
        if ( CashingFileDic.TryGetValue(imageUrl, out fileInfo ) && fileInfo.Tex == null)
        {
            string imageFullPath = GetSaveImageFullPath(fileInfo.FilePath);
            if (File.Exists(imageFullPath))
            {
                byte[] fileData;
                // LoadImage resizes the texture to the decoded image, so the 128x128 size matters
                // only until the data is loaded.
                Texture2D texLoaded = new Texture2D(128, 128, TextureFormat.RGB24, false);
                fileData = File.ReadAllBytes(imageFullPath);
                texLoaded.LoadImage(fileData); // 이미지는 가로세로가 깍두기일 필요가 없다.. 유니티가 알서 깍두기로 인식해서 그런거임
                fileInfo.Tex = texLoaded;                
                // Last-use time is refreshed only on a disk read; in-memory hits leave it
                // unchanged, so expiry counts from the last load from disk.
                fileInfo.LastUseTime = RsTimeSystem.UtcNow;
                IsDirtyCashingImageList = true;

                return texLoaded;
            }
            else
            {
                // 파일시스템에서 없어졌지만, 캐싱시스템에는 아직 남아 있는 경우
                // 정보를 지우자.
                CashingFileDic.Remove(imageUrl);
            }
        }
        else if (fileInfo != null && fileInfo.Tex != null)
        {
            return fileInfo.Tex;
        }
        return null;
    }
    

  
}
