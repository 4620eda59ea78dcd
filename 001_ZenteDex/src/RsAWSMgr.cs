/*
 * Uploads images to Amazon S3 or to server-issued HTTP PUT URLs from one lazily created,
 * scene-persistent MonoBehaviour. Profile uploads encode a texture to JPG bytes and build a
 * thumbnail at most 150 pixels wide with GetResizeValue and ResizeTexture. Some paths write both
 * images to local files, fetch S3 credentials from the game server through CheckS3Info, and upload
 * each file with PostImage, which deletes it afterwards. Other paths PUT the bytes to URLs that
 * RsRequest._GetImageUploadUrl places in UploadUrl and UploadThumbUrl. Coroutines report their
 * outcome through the shared IsCurrentProcessSuccess flag, and on success the new image names are
 * sent on to RsRequest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;

using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;

public class RsAWSMgr : MonoBehaviour
{
	/// <summary>
	/// Single live instance; cleared on destroy or application quit so that Get can tell whether it
	/// has to build a new one.
	/// </summary>
	private static RsAWSMgr	m_Instance	= null;

	private Amazon.Runtime.AWSCredentials _credentials;
	private IAmazonS3 _s3Client;

    private string ResultText;

	/// <summary>
	/// Shared result of the most recent upload step. Concurrent uploads all write to it, so it
	/// holds whichever step finished last.
	/// </summary>
	public bool IsCurrentProcessSuccess;
	
	/// <summary>
	/// Names of files still being uploaded by Co_PostImage; PostImage removes each name when its
	/// upload ends, and WaitUpload waits for the list to become empty.
	/// </summary>
	private List<string> UploadingeNames;

	/// <summary>
	/// Last full-size and thumbnail textures prepared by the file-based upload path, later
	/// registered with the URL image loader by SaveTextureToImageLoader.
	/// </summary>
	Texture2D m_CurrentProfile;
	Texture2D m_CurrentProfile_thumb;


    /// <summary>
    /// Filled while RsRequest._GetImageUploadUrl runs; PostProfileImageHttpPut clears both fields
    /// first, so an empty value afterwards means no URL was supplied.
    /// </summary>
    public string UploadUrl;

    public string UploadThumbUrl;

	/// <summary>
	/// Reports whether an instance exists without creating one, unlike Get.
	/// </summary>
	public static bool IsInstancing
	{
		get
		{
			return m_Instance != null  ? true : false;
		}
	}

	/// <summary>
	/// Lazily creates a GameObject named RsAWSMgr with this component and keeps it across scene
	/// loads; after OnApplicationQuit it logs an error and returns null instead.
	/// </summary>
	public static RsAWSMgr Get
	{
		get
		{
			if( m_Instance == null )
			{
				if( m_IsAllowMake == true )
				{
					GameObject go = new GameObject();
					go.name = @"RsAWSMgr";

					m_Instance = go.AddComponent<RsAWSMgr>();
					DontDestroyOnLoad( go );
				}
				else
				{
					RsDebug.LogError( eRsDebug.Singleton, "RsAWSMgr.Get Failed [ IsAllowMake == false ]" );
				}
			}


			return m_Instance;
		}
	}


	//------------------------------------------------------------------------
	//		monobehaviour
	//------------------------------------------------------------------------
	private static bool m_IsAllowMake 		= true;

	/// <summary>
	/// Blocks later Get calls from creating a new object while the application shuts down.
	/// </summary>
	void OnApplicationQuit()
	{
		m_IsAllowMake = false;

		if( m_Instance == this )
		{
			m_Instance = null;
		}
	}

	void OnDestroy()
	{
		//DestroyImmediate() 함수 등에 의해 m_Instance가 자신일 때 null 처리해줘야 함.
		if( m_Instance == this )
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Runs before any S3 call; it attaches the SDK's Unity initializer to this object and switches
	/// the SDK's HTTP transport to UnityWebRequest.
	/// </summary>
	void Awake()
	{
		UnityInitializer.AttachToGameObject(this.gameObject);
		AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;
	}

	[HideInInspector]  string _Domain = string.Empty;
	/// <summary>
	/// Cached on first non-empty read from RsPlatformMgr; while that address is empty it is fetched
	/// again on every access.
	/// </summary>
	public string Domain
	{
		get
		{
			if(string.IsNullOrEmpty(_Domain))
			{
				_Domain = RsPlatformMgr.Get.ImageServerAddress;
			}
			return _Domain;
		}
	}

	[HideInInspector] public string CognitoIdentityRegion = RegionEndpoint.APNortheast2.SystemName; //our addresses identity pool.에 대한 주소입니다.
	private RegionEndpoint _CognitoIdentityRegion
	{
		get { return RegionEndpoint.GetBySystemName(CognitoIdentityRegion); }
	}
	[HideInInspector] public string S3Region = RegionEndpoint.APNortheast2.SystemName;
	/// <summary>
	/// Resolved from the S3Region system name on each access; the S3 client is built with it.
	/// </summary>
	private RegionEndpoint _S3Region
	{
		get { return RegionEndpoint.GetBySystemName(S3Region); }
	}
	/// <summary>
	/// Filled only by OnRes_CheckS3Info from the server's S3 configuration response.
	/// </summary>
	private string s3BucketName = string.Empty;
	private string accessKey = string.Empty;
	private string secretKey = string.Empty;
	private string sessionToken = string.Empty;

    /// <summary>
    /// Built once from the keys current at first access; later key changes do not replace it.
    /// </summary>
    private AWSCredentials Credentials
    {
        get
		{
			if(_credentials == null)
			{
				_credentials = new BasicAWSCredentials(accessKey, secretKey);
			}
			return _credentials;
        }
    }

	/// <summary>
	/// Null until a successful config response builds it; the upload entry points reset it to null
	/// so that fresh credentials are fetched.
	/// </summary>
	private IAmazonS3 Client
	{
		get { return _s3Client; }
	}

	/// <summary>
	/// Opens a read stream for every listed file and starts all their uploads at once, then returns
	/// a coroutine that completes when every name has left UploadingeNames. An empty list completes
	/// after one frame.
	/// </summary>
	public Coroutine Co_PostImage(List<string> ImagePaths)
	{
		_s3Client = null;
		UploadingeNames = new List<string>();
		for(int i = 0;i< ImagePaths.Count; i++)
		{
			string fileName = ImagePaths[i];
			string filePath = RsUtil.pathForDocumentsFile(fileName);
            UploadingeNames.Add(fileName);
			FileStream	_ImgFileStream	= new FileStream( filePath, FileMode.Open, FileAccess.Read, FileShare.Read );
			StartCoroutine(PostImage(fileName, filePath, _ImgFileStream));
		}
        // Each started upload that still finds the client null fetches the S3 config on its own.
        return StartCoroutine(WaitUpload());
	}

	/// <summary>
	/// Polls once per frame; names are removed both on failure and in the upload callback.
	/// </summary>
	private IEnumerator WaitUpload()
	{
		while(UploadingeNames.Count != 0)
		{
			yield return null;
		}

		yield return null;
	}
	IEnumerator _Coroutine()
	{
		
		yield return null;
	}

	public Coroutine Co_PostImage( string fileName, string filePath )
	{
		// Forces a fresh credential fetch before this single upload.
		_s3Client = null;
		FileStream	_ImgFileStream	= new FileStream( filePath, FileMode.Open, FileAccess.Read, FileShare.Read );
		return StartCoroutine(PostImage(fileName, filePath, _ImgFileStream));
	}


	/// <summary>
	/// Opens the file itself and hands the stream to the three-argument overload.
	/// </summary>
	public IEnumerator PostImage(string fileName, string filePath)
	{
		FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        yield return StartCoroutine(PostImage(fileName, filePath, stream));
		yield return null;
	}

	/// <summary>
	/// Sends GetS3ConfigReq to the game server; OnRes_CheckS3Info handles the reply.
	/// </summary>
	public IEnumerator CheckS3Info()
	{
		GetS3ConfigReq req = new GetS3ConfigReq();
		yield return RsNetwork.Get.RequestValrinor<GetS3ConfigRes>(req,OnRes_CheckS3Info, 0f, true, 0f);
	}

	/// <summary>
	/// On SUCCESS stores the returned keys, bucket and session token and builds a
	/// session-credential S3 client in the S3 region; on any other result the client is left
	/// unchanged.
	/// </summary>
	private eCommonResponse OnRes_CheckS3Info(Ref_CmdResult cmdResult, GetS3ConfigRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if(cmdResult == Ref_CmdResult.SUCCESS)
		{
			accessKey = data.clientS3AccessKey;
			secretKey = data.clientS3SecretKey;
			s3BucketName = data.clientS3Bucket;
			sessionToken = data.clientSessionToken;

			_s3Client = new AmazonS3Client(accessKey, secretKey, sessionToken, _S3Region);

			return eCommonResponse.PassThrough;
		}

		return eCommonResponse.NextExecute;
	}

	/// <summary>
	/// Uploads the stream to the configured bucket under "temp/" plus the file name, then deletes
	/// the local file whether the upload succeeded or failed.
	/// </summary>
	public IEnumerator PostImage(string fileName, string filePath, FileStream stream)
	{
		if(_s3Client == null)
		{
			yield return StartCoroutine(CheckS3Info());
		}

		// The config fetch failed, so the upload is abandoned: the name is released so WaitUpload
		// can finish, and the stream and local file are cleaned up.
		if(_s3Client == null)
		{
			IsCurrentProcessSuccess = false;
			if (UploadingeNames != null)
			{
				UploadingeNames.Remove(fileName);
			}
			stream.Dispose();
			if (File.Exists(filePath))
			{
				File.Delete( filePath );
			}
			yield break;
		}
		
		Amazon.S3.Model.PutObjectRequest request;
		
		bool IsDone = false;

        RsDebug.LogWarning(eRsDebug.AWS, "Retrieving the file");
			ResultText += "\nCreating request object";
			// Private ACL; for example fileName "abc.png" becomes the key "temp/abc.png".
			request = new PutObjectRequest()
			{
				BucketName = s3BucketName,
                Key = string.Format("temp/{0}", fileName),
                InputStream = stream ,
				CannedACL = S3CannedACL.Private
			};

		RsDebug.LogWarning(eRsDebug.AWS, "Making HTTP post call");
		// The callback sets IsDone and the shared success flag, and releases the name from the
		// pending list.
		Client.PutObjectAsync(request, (responseObj) =>
		{
			if (responseObj.Exception == null)
			{
				IsDone = true;
				IsCurrentProcessSuccess = true;
                RsDebug.LogWarning(
                   eRsDebug.AWS,
                  "object {0} posted to bucket {1}" 
                   , responseObj.Request.Key
                   , responseObj.Request.BucketName);

			}
			else
			{
				IsDone = true;
				IsCurrentProcessSuccess = false;

				RsDebug.LogError(eRsDebug.AWS,
					"Exception while posting the result object");
				RsDebug.LogError(eRsDebug.AWS,
					"receieved error {0}", responseObj.Exception.ToString());
			}
            if (UploadingeNames != null && UploadingeNames.Count > 0)
            {
                UploadingeNames.Remove(fileName);
            }


        });

		// Turns the callback-based SDK call into a coroutine by waiting a frame at a time for the
		// callback.
		while(!IsDone){yield return null;}

        if (File.Exists(filePath)) 
		{
            File.Delete( filePath );
		} 

		yield return null;
	}

	/// <summary>
	/// Writes and uploads the texture and its thumbnail through the file-based S3 path, then on
	/// success queues RsRequest._SetProfileUrl with both names and paths.
	/// </summary>
	public IEnumerator PostProfileImage(Texture2D profileTexure , int Idx =1  , bool IsMain = true)
	{

		RsDebug.Log(eRsDebug.ByIxvatec, "UploadImageProcessByMobile 3");
		
		// Cleared so a failed preparation does not leave textures from an earlier upload for
		// SaveTextureToImageLoader.
		m_CurrentProfile = null;

		m_CurrentProfile_thumb = null;

		// For example, a user ID hash of 123 and a GUID g give the names "123g.png" and
		// "123g_thumb.png"; the files hold JPG-encoded bytes.
		string fileName = string.Format ("{0}{1}", RsNetwork.Get.UserID.GetHashCode().ToString() , Guid.NewGuid().ToString()) ;

		string SaveFileName = string.Format(fileName + ("{0}"), ".png");

		string SaveThumbnailFileName = string.Format(fileName + ("{0}"), "_thumb.png");

		string SavePath = RsUtil.pathForDocumentsFile( SaveFileName );

		string SaveThumbnailPath = RsUtil.pathForDocumentsFile( SaveThumbnailFileName );

		yield return StartCoroutine(PostImage(profileTexure,SaveFileName, SaveThumbnailFileName, SavePath, SaveThumbnailPath,Idx,IsMain));

		
		if(IsCurrentProcessSuccess)
		{
			RsDebug.Log(eRsDebug.ByIxvatec, "Start Request(RsRequest._SetProfileUrl)");

			RsTask.Get.Request(RsRequest._SetProfileUrl(Idx,IsMain,SaveFileName,SaveThumbnailFileName,SavePath,SaveThumbnailPath),100,0);
		}
		else
		{
			RsDebug.LogError("_PostProfileImage PostImage Failed!");
		}

		yield return null;
	}

	/// <summary>
	/// Encodes the image and a thumbnail to JPG in memory, without local files or cached textures,
	/// then uploads them through presigned PUT URLs.
	/// </summary>
	public IEnumerator PostProfileImageHttpPut(Texture2D profileTexure , int Idx =1  , bool IsMain = true)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		string fileName = string.Format ("{0}{1}", RsNetwork.Get.UserID.GetHashCode().ToString() , Guid.NewGuid().ToString()) ;

		string SaveFileName = string.Format(fileName + ("{0}"), ".png");

		string SaveThumbnailFileName = string.Format(fileName + ("{0}"), "_thumb.png");
		
		Texture2D _Texture2d = profileTexure;

		byte[] SaveFileData = _Texture2d.EncodeToJPG();

		int thumbnailSizeX = 0;
		int thumbnailSizeY = 0;

		GetResizeValue(profileTexure.width, profileTexure.height, 150 , 150 , ref thumbnailSizeX , ref thumbnailSizeY );
		//, 종횡비 유지하며 리사이징

		Texture2D resizeTexture = ResizeTexture(_Texture2d, new Vector2(thumbnailSizeX,thumbnailSizeY));
		
		byte[] SaveThumbnailFileData = resizeTexture.EncodeToJPG();

		// Only the encoded bytes are needed afterwards, so the temporary thumbnail texture is
		// destroyed at once.
		DestroyImmediate( resizeTexture );
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);

		yield return StartCoroutine(PostProfileImageHttpPut(SaveFileName, SaveThumbnailFileName, SaveFileData ,SaveThumbnailFileData,Idx,IsMain));

		yield return null;
	}

	/// <summary>
	/// The thumbnail is uploaded only when the main image succeeded, and the profile URL request is
	/// queued only when both uploads succeeded.
	/// </summary>
	public IEnumerator PostProfileImageHttpPut(string SaveFileName, string SaveThumbnailFileName, byte[] SaveFileData , byte[] SaveThumbnailFileData , int Idx =1  , bool IsMain = true)
	{
		string SavePath = RsUtil.pathForDocumentsFile( SaveFileName );

		string SaveThumbnailPath = RsUtil.pathForDocumentsFile( SaveThumbnailFileName );

		// gets a PreSigned URL for a name.
		UploadUrl = string.Empty;

		UploadThumbUrl = string.Empty;

		yield return StartCoroutine(RsRequest._GetImageUploadUrl(SaveFileName, SaveThumbnailFileName));

        RsDebug.Log(eRsDebug.ByIxvatec, string.Format("PostProfileImageHttpPut UploadUrl {0}", UploadUrl));
        RsDebug.Log(eRsDebug.ByIxvatec, string.Format("PostProfileImageHttpPut UploadThumbUrl {0}", UploadThumbUrl));

        if (!string.IsNullOrEmpty(UploadUrl))
		{
			yield return StartCoroutine(HttpPutImage(UploadUrl, SaveFileData));
		}
		else
		{
			IsCurrentProcessSuccess = false;
			RsDebug.LogError("PostProfileImageHttpPut UploadUrl is Empty!");
		}

		
		if(IsCurrentProcessSuccess)
		{
			if (!string.IsNullOrEmpty(UploadThumbUrl))
			{
				yield return StartCoroutine(HttpPutImage(UploadThumbUrl, SaveThumbnailFileData));
			}
			else
			{
				IsCurrentProcessSuccess = false;
				RsDebug.LogError("PostProfileImageHttpPut UploadThumbUrl is Empty!");
			}
		}
		else
		{
			RsDebug.LogError("_PostKakaoProfileImage HttpPutImage Failed!");
		}

		if(IsCurrentProcessSuccess)
		{
			RsDebug.Log(eRsDebug.ByIxvatec, "Start Request(RsRequest._SetProfileUrl)");

			RsTask.Get.Request(RsRequest._SetProfileUrl(Idx,IsMain,SaveFileName,SaveThumbnailFileName,SavePath,SaveThumbnailPath),100,0);
		}
		else
		{
			RsDebug.LogError("_PostKakaoProfileImage HttpPutImage Failed!");
		}

		// Removes any leftover files at the derived local paths, whatever the outcome.
		if (File.Exists(SavePath)) 
		{
            File.Delete( SavePath );
		}

		if (File.Exists(SaveThumbnailPath)) 
		{
            File.Delete( SaveThumbnailPath );
		}
         
		yield return null;
	}

	/// <summary>
	/// PUTs the bytes to the URL, waiting up to 300 seconds of accumulated Time.deltaTime; the
	/// packet wait window is hidden on every exit path.
	/// </summary>
	public IEnumerator HttpPutImage(string url, byte[] Data)
	{
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        using (var webRequest = UnityEngine.Experimental.Networking.UnityWebRequest.Put(url, Data))
		{
			webRequest.Send();

			// Request and wait for the desired page.
			float timeout = 300.0f;
			float sum = 0;
			// Stops on completion, on an error string, or on timeout.
			while (!webRequest.isDone && string.IsNullOrEmpty(webRequest.error) && sum < timeout)
			{
				sum += Time.deltaTime;

				yield return 0;
			}

			// Also taken when an error ends the loop before the request completes, so such errors
			// are logged as a timeout.
			if (!webRequest.isDone)
			{
				IsCurrentProcessSuccess = false;

                RsDebug.LogError(string.Format("HttpPutImage TimeOut! {0}",
					url));
				RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
				yield break;
			}

			// HTTP status codes of 400 and above count as failures even without a transport error.
			if (webRequest.isError || webRequest.responseCode >= 400)
			{
				IsCurrentProcessSuccess = false;

				RsDebug.LogError(webRequest.error);
				RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
				yield break;
			}

			if(webRequest.isDone == true)
			{
				IsCurrentProcessSuccess = true;
			}
		}

		yield return null;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);

    }

	/// <summary>
	/// Starts _PostKakaoProfileImage on this component and returns the coroutine so callers can
	/// wait for it.
	/// </summary>
	public Coroutine PostKakaoProfileImage(Texture2D profileTexure , int Idx =1  , bool IsMain = true)
	{
		return StartCoroutine(_PostKakaoProfileImage(profileTexure, Idx, IsMain));
	}

	/// <summary>
	/// Same steps as PostProfileImage, except that the cached textures are not cleared first and it
	/// waits for RsRequest._SetKakaoProfileUrl instead of queuing a task.
	/// </summary>
	public IEnumerator _PostKakaoProfileImage(Texture2D profileTexure , int Idx =1  , bool IsMain = true)
	{
		string fileName = string.Format ("{0}{1}", RsNetwork.Get.UserID.GetHashCode().ToString() , Guid.NewGuid().ToString()) ;

		string SaveFileName = string.Format(fileName + ("{0}"), ".png");

		string SaveThumbnailFileName = string.Format(fileName + ("{0}"), "_thumb.png");

		string SavePath = RsUtil.pathForDocumentsFile( SaveFileName );

		string SaveThumbnailPath = RsUtil.pathForDocumentsFile( SaveThumbnailFileName );

		yield return StartCoroutine(PostImage(profileTexure,SaveFileName, SaveThumbnailFileName, SavePath, SaveThumbnailPath,Idx,IsMain));

        if (IsCurrentProcessSuccess)
		{

            yield return StartCoroutine(RsRequest._SetKakaoProfileUrl(Idx, IsMain, SaveFileName, SaveThumbnailFileName, SavePath, SaveThumbnailPath));
            
        }
		else
		{
			RsDebug.LogError("_PostKakaoProfileImage PostImage Failed!");
		}
		
		yield return null;
	}

	/// <summary>
	/// Writes the JPG of the full texture and of a resized thumbnail to the given paths,
	/// overwriting existing files, and caches both textures. It then fetches S3 credentials and
	/// uploads the main file before the thumbnail.
	/// </summary>
	public IEnumerator PostImage(Texture2D profileTexure,string SaveFileName, string SaveThumbnailFileName, string SavePath,string SaveThumbnailPath 
	, int Idx =1  , bool IsMain = true)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		Texture2D texture2d = profileTexure;

		using (
			var fs = new System.IO.FileStream (SavePath, System.IO.FileMode.Create)) 
		{
			byte[] data = texture2d.EncodeToJPG();
			fs.Write (data, 0, data.Length);
		}

		//이미지 텍스쳐 그대로 세팅
		m_CurrentProfile = profileTexure;

		//Thumbnail image 처리
		using (
			var fs = new System.IO.FileStream (SaveThumbnailPath, System.IO.FileMode.Create)) 
		{	

			// Fits within 150 by 150 while keeping the aspect ratio.
			int thumbnailSizeX = 0;
			int thumbnailSizeY = 0;

			GetResizeValue(profileTexure.width, profileTexure.height, 150 , 150 , ref thumbnailSizeX , ref thumbnailSizeY );
			//, 종횡비 유지하며 리사이징

			Texture2D resizeTexture = ResizeTexture(texture2d, new Vector2(thumbnailSizeX,thumbnailSizeY));
			
			
			byte[] data = resizeTexture.EncodeToJPG();

			//이미지 텍스쳐 그대로 세팅
			m_CurrentProfile_thumb = resizeTexture;
			fs.Write (data, 0, data.Length);
			
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		// Fetches credentials explicitly so the uploads below skip their own fetch when it
		// succeeds.
		yield return StartCoroutine(CheckS3Info());

		RsDebug.Log(eRsDebug.ByIxvatec, "Aws PostImage.UploadImage)");
		yield return StartCoroutine(PostImage(SaveFileName, SavePath));
		
		if(IsCurrentProcessSuccess)
		{
			RsDebug.Log(eRsDebug.ByIxvatec, "Aws PostImage.UploadImage thumbnail");
			
			yield return StartCoroutine(PostImage(SaveThumbnailFileName,SaveThumbnailPath));
		}
		else
		{
			RsDebug.LogError("_PostProfileImage PostImage Failed!");
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
		yield return null;
	}

	/// <summary>
	/// Registers the cached textures with the URL image loader so the new image can be shown
	/// without downloading it. Relative URLs are prefixed with Domain, and the thumbnail URL gets
	/// "_thumb" before its extension.
	/// </summary>
	public void SaveTextureToImageLoader(string Url)
	{
		if(!string.IsNullOrEmpty(Url))
		{
			string ApplyUrl = string.Empty;

            if (Url.Substring(0, 4) == "http")
            {
				ApplyUrl = Url;
            }
			else
			{
				ApplyUrl = string.Format("{0}{1}", Domain, Url);
			}
			

			if(m_CurrentProfile != null)
			{
				//주소 등록
				RsUrlImageLoadManager.Get.ApplyURlImageLoadInfo(ApplyUrl, m_CurrentProfile);
			}
			

			if(m_CurrentProfile_thumb != null)
			{
				string extName = Path.GetExtension(ApplyUrl);
				

				// For example, "…/a.png" becomes "…/a_thumb.png".
				ApplyUrl = ApplyUrl.Replace(extName, string.Format("{0}{1}", "_thumb", extName));

				//주소 등록
				RsUrlImageLoadManager.Get.ApplyURlImageLoadInfo(ApplyUrl, m_CurrentProfile_thumb);
			}
		}

		
	}


	/// <summary>
	/// Box-filter resize: each output pixel averages the source pixels in a window the size of one
	/// source-per-output step around its mapped point. The source must be readable for GetPixels,
	/// and the caller owns the returned texture.
	/// </summary>
	public Texture2D ResizeTexture(Texture2D source, Vector2 size) 
	{
		Color[] pix =source.GetPixels(0);

		Vector2 sourceSize = new Vector2(source.width,source.height);
		
		Vector2 maxSize = size;
		
		float w = maxSize.x;
		float h = maxSize.y;
		Texture2D result = new Texture2D((int)w , (int)h, TextureFormat.ARGB32, false);
		
		int newSize = (int)w * (int)h;

		Color[] cColor = new Color[newSize];

		Vector2 NewSize = new Vector2(sourceSize.x/w,sourceSize.y/h) ;

		Vector2 point = new Vector2();

		for(int id=0; id<newSize; id++)
		{
			// Row-major walk of the output pixels, matching the layout SetPixels expects.
			float x = id % w;
			float y = Mathf.Floor(id / w); 

			point.x = (x / w) * sourceSize.x;
			point.y = (y / h) * sourceSize.y ;
			  

			// Window clamped to the source bounds. For example, for 300 to 150, output x=1 maps to
			// point 2 with a step of 2, so source columns 1 and 2 are used.
			int minX = (int)Mathf.Max( Mathf.Floor(point.x - NewSize.x*0.5f   ) , 0);
	        int maxX = (int)Mathf.Min( Mathf.Ceil (point.x + NewSize.x*0.5f   ) , sourceSize.x);
	        int minY = (int)Mathf.Max( Mathf.Floor(point.y - NewSize.y*0.5f   ) , 0);
	        int maxY = (int)Mathf.Min( Mathf.Ceil (point.y + NewSize.y*0.5f   ) , sourceSize.y);

			Color a_Color = new Color();

			float cPass = 0;
			
			//평균 함수
	        for(int cy=minY; cy<maxY; cy++)
	        {
	            for(int cx=minX; cx<maxX; cx++)
	            {
					a_Color += pix[(int)((cy) * (int)sourceSize.x + cx)];
					cPass++;
	            }

				
	        }
	        cColor[id] = a_Color / cPass;
			
		}

		result.SetPixels(cColor);

		result.Apply();
		
		Debug.Log("ResizeTexture end "+Time.time);

		return result;
	}

    /// <summary>
    /// Row-major index, for example XY(2,1,150)=152.
    /// </summary>
    int XY(int x, int y, int desiredSize )
    {
       	return x + y*desiredSize;
    }

	//사이즈 계산 최댓값 기준, 종횡비 유지하며 감소.
	public bool GetResizeValue(int OrignWidth, int OrignHeight ,int maxPixelSize  , int resizePixelSize , ref int ReSizeX , ref int ReSizeY )
	{
		// Shrinks the size so that width and then height fit resizePixelSize once they exceed
		// maxPixelSize, scaling the other side by the original aspect ratio. It returns whether
		// anything changed. For example, 600x300 gives 150x75, 300x600 gives 75x150, and 100x80 is
		// left unchanged.
		RsDebug.Log(eRsDebug.ByIxvatec, string.Format("ShowImageCrop tex size {0},{1}", OrignWidth, OrignHeight));

		float xRate = (float)OrignWidth/(float)OrignHeight;

		ReSizeX = OrignWidth;

		ReSizeY = OrignHeight;

		bool IsResize = false;

		RsDebug.Log(eRsDebug.ByIxvatec, string.Format("ReduceSize xRate : {0}, reSize({1},{2})", xRate, ReSizeX, ReSizeY));
		//가로가 긺 > 기준 사이즈 가로 기준으로 짜름
		if(OrignWidth > maxPixelSize)
		{
			int ReduceSizeX =  OrignWidth - resizePixelSize;

			ReSizeX = ReSizeX - ReduceSizeX;

			int ReduceSizeY = (int)Mathf.Abs(ReduceSizeX/xRate);

			ReSizeY = ReSizeY - ReduceSizeY;

			IsResize = true;

			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("ReduceSize X : {0}, ReduceSize Y:{1}, reSize({2},{3})", ReduceSizeX, ReduceSizeY, ReSizeX, ReSizeY));
		}
		
		//세로가 긺 > 기준 사이즈 세로 기준으로 짜름
		if(ReSizeY > maxPixelSize)
		{
			// Also runs after the width step when the resulting height is still too large, as in
			// the 300x600 case, where the first step yields 150x300.
			int ReduceSizeY =  ReSizeY - resizePixelSize;

			ReSizeY = ReSizeY - ReduceSizeY;

			ReSizeX = ReSizeX - (int)Mathf.Abs(ReduceSizeY*xRate);

			IsResize = true;

			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("ReduceSize Y : {0}, reSize({1},{2})", ReduceSizeY, ReSizeX, ReSizeY));
		}

		return IsResize;
	}
}
