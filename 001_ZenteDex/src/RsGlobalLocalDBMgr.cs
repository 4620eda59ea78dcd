using ZenteDex.Network;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;

/**
 * @brief UserData Class 에대한 Persistence 저장 및 로딩을 수행하는 Manager class.
 */

[ExecuteInEditMode]
public partial class RsGlobalLocalDBMgr : MonoBehaviour
{
    #region DB
    const string m_SessionInfoFileName = "SessionInfo.dat";   // encrypted user and session info
    

    /**
     * @name 로딩 및 저장
     * @{
     */

    /**
    @brief image 파일에 대한 확장자를 획득 하는 메소드
    */
    F3DTextureFileFormat GetF3DTextureSaveFileFormat
    {
        get
        {
            // 3DTextureFileFormat_3D 로 할 경우 만들어지는 스크린샷으로 GIF 로 출력 가능.
            return F3DTextureFileFormat.TextureFileFormat_2DPNG;
        }
    }


    /**
    @brief UserInfo 및 SessionID 에대한 정보를 File 로 부터  로딩하는 메소드
    */
    public bool LoadSessionInfoFromDB(ref RsDBUser outUser)
    {
        try
        {
            string fullpath = Application.persistentDataPath + "/" + m_SessionInfoFileName;

            if (File.Exists(fullpath))
            {
                MemoryStream inputStream = new MemoryStream();
                using (FileStream stream = new FileStream(fullpath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    stream.CopyTo(inputStream);
                    inputStream.Position = 0;
                    ByteEx.ReadInt32(inputStream);    //Obfuscation 시 사용하고자 넣었으나... 일단은 놔둠.
                }

                byte[] decrypted = RsCoderAES.Get.Decrypt(ByteEx.ReadBytes(inputStream, inputStream.Length - inputStream.Position));
                inputStream = new MemoryStream(decrypted);
                ByteEx.ReadInt32(inputStream);

                outUser.Deserializer(inputStream);
            }

            return true;
        }

        catch (Exception e)
        {
            RsDebug.Log(e);
        }

        return false;
    }

    /**
    @brief UserInfo 및 SessionID 에대한 정보를 File 로 부터  저장하는 메소드
    */
    public bool SaveSessionInfoFromDB()
    {
        try
        {
            MemoryStream inputStream = new MemoryStream();
            //Obfuscation 
            ByteEx.WriteInt32(inputStream, RsSecureRandom.Get.Next());

            MemoryStream outputStream = new MemoryStream();
            //Obfuscation 
            ByteEx.WriteInt32(outputStream, RsSecureRandom.Get.Next());

            RsGlobalUserMgr.Get.MyData.Serializer(inputStream);
            
            inputStream.Seek(0, SeekOrigin.Begin);
            byte[] encrypted = RsCoderAES.Get.Encrypt(ByteEx.ReadBytes(inputStream, inputStream.Length - inputStream.Position));
            outputStream.Write(encrypted, 0, encrypted.Length);
            outputStream.Seek(0, SeekOrigin.Begin);

            // The old file is deleted before writing. A failure during the write leaves no session
            // file behind.
            if (File.Exists(Application.persistentDataPath + "/" + m_SessionInfoFileName))
            {
                File.Delete(Application.persistentDataPath + "/" + m_SessionInfoFileName);
            }

            using (FileStream stream = new FileStream(Application.persistentDataPath + "/" + m_SessionInfoFileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                outputStream.CopyTo(stream);
            }
            return true;
        }

        catch (Exception e)
        {
            RsDebug.Log(e);
        }

        return false;
    }


    #endregion


    #region ASSETBUNDLE_INFO
    public AssetBundleInfo AssetBundleInfo;
    public AssetList AssetList = new AssetList();


    public enum eAssetZipping
    {
        Zip = 0,
        Compress,
    }


    //XML_PATCHER_HG
    public void LoadFileVersionInfo ( string filepath )
    {
        try
        {
            if ( File.Exists ( filepath ) )
            {
                string xmlText = File.ReadAllText ( filepath );

                // AssetList
                AssetList = RsXMLParser.Get.ReadPatcherXML(xmlText);
            }
            else
            {
                AssetBundleInfo.ClearPatchData ( );
            }
        }
        catch ( Exception e )
        {
            RsDebug.Log ( e );
        }
    }


    #endregion


    #region CONFIG

    public class GameOptionData
    {
        // Base
        public string LastUserID; //PlayerID
        public bool Push_Alarm_ON = true;       // 전체 푸시 ON / OFF
        public bool Push_Night_ON = false;      // 야간 푸시 ON / OFF
        public bool IsLowResolution;

        // 로그인 검증 패치처리
        public bool IsFirstStartAfterUpdate = false;




        //Time
        public DateTime LastServerUpdateTime = new DateTime(2016, 3, 7);
        public DateTime LastClientUpdateTime = new DateTime(2016, 3, 7);

        public bool IsLastServerNetwork = false;

        // AssetBundle
        public long LastAssetbundleDownloadedSize;


        public GameOptionData()
        {
            LastUserID = string.Empty;

            Push_Alarm_ON = true;
            Push_Night_ON = false;
            IsLowResolution = false;


            LastServerUpdateTime = new DateTime(2016, 3, 7);
            LastClientUpdateTime = new DateTime(2016, 3, 7);

            IsLastServerNetwork = false;

            LastAssetbundleDownloadedSize = 0; // 패치사이즈
        }


        #region Serializer


        bool isOldVersion_Option = false;
        /// <summary>
        /// Writes only the two update times and the flag. LastUserID is not written here, though
        /// Deserializer reads a string first when not in old-version mode.
        /// </summary>
        public void Serializer(Stream outputStream)
        {
            // Update 조건
            ByteEx.WriteBytes ( outputStream , LastServerUpdateTime.Ticks ); // LastServerUpdateTime
            ByteEx.WriteBytes ( outputStream , LastClientUpdateTime.Ticks ); // LastClientUpdateTime

            ByteEx.WriteByte ( outputStream , (byte)( IsFirstStartAfterUpdate ? 1 : 0  ) );
        }
        public void Deserializer ( Stream inputStream )
        {
            //BASE
            if ( !isOldVersion_Option )
                LastUserID = StrEx.ReadString ( inputStream ); //기존 옵션 파일에서 읽는 순서가 달라지는데, 어플 업데이트 이후 마지막 플레이어 ID를 찾지 못해 악성유저인식하는 문제 발생.
                                                               //기존 옵션파일이 삭제되기 전까지만 이로직을 사용하고 어플 업데이트 이후 로직으로 교체.

            if ( isOldVersion_Option )
            { // 기존 코드를 자동화로직으로 바꾸면서 1,2,3이 사운드,푸시,해상도 순인데 이를 못 찾을 경우 업데이트 불가 -> 조작 체크가 이루어 져야한다.
                ByteEx.ReadByte ( inputStream ); // 저해상도
                LastServerUpdateTime = new DateTime ( ByteEx.ReadBytes ( inputStream ) ); // LastServerUpdateTime
                LastClientUpdateTime = new DateTime ( ByteEx.ReadBytes ( inputStream ) ); // LastClientUpdateTime

                IsFirstStartAfterUpdate = ByteEx.ReadByte ( inputStream ) == 1 ? true : false;
            }
            else
            {
                // The peeked byte decides the format. Values 0 to 2 mean the times follow, so the
                // stream is rewound one byte. Any other value marks the options as unreadable, and
                // a patch is forced instead of resetting them.
                byte tempByte = ByteEx.ReadByte(inputStream, 1); //0,1,2만 정상 범위
                if(tempByte < 3)
                { // 기존 옵션이 아니라서 패치를 계속 진행
                    inputStream.Seek(0-1, SeekOrigin.Current); //최상단 1바이트 읽은거 다시 복귀

                    // Update 조건
                    LastServerUpdateTime = new DateTime(ByteEx.ReadBytes(inputStream)); // LastServerUpdateTime
                    LastClientUpdateTime = new DateTime(ByteEx.ReadBytes(inputStream)); // LastClientUpdateTime

                    IsFirstStartAfterUpdate = ByteEx.ReadByte(inputStream) == 1 ? true : false;
                }
                else
                {
                    lock( SafeValueAssist.lockThis( SafeValueAssist.eLock.LocalDB ) )
                    { // typo로 인한 기존 옵션초기화를 막고 정상적으로 패치가 진행되도록 하기 위해 기존 옵션에 플래그를 찍어서 바로 패치 진행
                        IsFirstStartAfterUpdate = true;

                        // LastAssetbundleDownloadedSize는 패치에서 초기화
                    }
                }
            }
        }
        #endregion

    }

    #endregion // CONFIG



}
