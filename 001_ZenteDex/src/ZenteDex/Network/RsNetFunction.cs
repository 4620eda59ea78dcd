/*
 * Static helpers shared by the network layer. They log on the Network debug channel, pack payloads
 * with LZF plus Base64, and convert JSON by writing with LitJson and reading with Newtonsoft.Json,
 * with SafeValueTick.allowScan switched off while that runs. Reflection helpers copy, compare and
 * convert objects by member name, using per-type caches that GetFields, GetProperties and
 * GetMethods fill on first use. The XML group writes DBC_ table classes into a Data folder under
 * the parent of the working directory and then runs TableCreator.exe on the result.
 * SaveClassXml_Begin, then SaveClassXml calls with isMakeDatafile false, then SaveClassXml_End all
 * build one shared static document. The remaining methods read and change RsDBUser records held in
 * RsGlobalLocalDBMgr's UserDB: friends, requests, market search, posts, payments, open conditions,
 * prices, weighted random choice and cheat commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Lzf;
using LitJson;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.Network
{
    /// <summary>
    /// Every member is static, so the reflection caches, the XML document being built and the
    /// LitJson setup flag are shared by the whole process. ToJson and DeepCopyDictionary are
    /// extension methods, so they can be called as o.ToJson() and dic.DeepCopyDictionary().
    /// </summary>
    public static class RsNetFunction
    {
        /// <summary>
        /// Each value is a distinct power of two, so several can be combined and tested bit by bit.
        /// For example Team | Friend is 4 | 16 = 20, and (20 &amp; Friend) != 0 checks whether
        /// Friend is set. None is 0 and means that no field is selected.
        /// </summary>
        [Flags]
        public enum UserInfoField
        {
            None            = 0,
            SuddenBossData  = 1,	// 돌발보스
            GuideInfo       = 2,
            Team            = 4,	// 파티
            Profile         = 8,
            Friend          = 16,
            Mission         = 32,
        }

        /// <summary>
        /// Return codes of the XML export methods. SaveData_null means SaveClassXml got a null
        /// list. FilePath_fail means the Data\Excel folder is missing. MakeData_fail means the
        /// TableCreator process did not start. IsNot_Contain_Attribute means T lacks
        /// DBC_ClassAttribute. Success is the first member, so its value is 0.
        /// </summary>
        public enum eSaveXmlResult
        {
            Success,
            SaveData_null,
            FilePath_fail,
            MakeData_fail,
            IsNot_Contain_Attribute,
        }

        /// <summary>
        /// Per-type cache of public fields keyed by field name, filled lazily by GetFields. Entries
        /// are never removed, so each type is reflected at most once, and every later caller gets
        /// the same inner dictionary instance.
        /// </summary>
        public static Dictionary<Type, Dictionary<string, FieldInfo>> NameToFieldInfosDic = new Dictionary<Type, Dictionary<string, FieldInfo>>();
        /// <summary>
        /// The same lazy per-type cache, but for public properties. It is filled by GetProperties
        /// and shared in the same way.
        /// </summary>
        public static Dictionary<Type, Dictionary<string, PropertyInfo>> NameToPropertiesDic = new Dictionary<Type, Dictionary<string, PropertyInfo>>();
        /// <summary>
        /// Keyed by method name alone, so only the first overload of a name is kept.
        /// </summary>
        public static Dictionary<Type, Dictionary<string, MethodInfo>> NameToMethodsDic = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>
        /// 1024 * 1600 = 1,638,400 bytes. Compress and Decompress each allocate an output buffer of
        /// exactly this size on every call, so this is the largest output either one can produce.
        /// </summary>
        private const int MAX_PACKET_SIZE = 1024 * 1600;

        /// <summary>
        /// The document that SaveClassXml_Begin creates, that SaveClassXml with isMakeDatafile
        /// false appends rows to, and that SaveClassXml_End saves. xmlRoot stays detached from
        /// xmlDoc until just before a save. Rows can therefore be added to it across several calls.
        /// </summary>
        private static XmlDocument xmlDoc;
        private static XmlElement xmlRoot;

        /// <summary>
        /// Forwards to RsDebug on the eRsDebug.Network channel. format uses string.Format
        /// placeholders such as {0}, filled from args. LogError and LogWarning below do the same at
        /// their levels.
        /// </summary>
        public static void Log(string format, params object[] args)
        {
            RsDebug.Log(eRsDebug.Network, format, args);
        }

        public static void LogError(string format, params object[] args)
        {
            RsDebug.LogError(eRsDebug.Network, format, args);
        }

        public static void LogWarning(string format, params object[] args)
        {
            RsDebug.LogWarning(eRsDebug.Network, format, args);
        }

        /// <summary>
        /// Ignores every argument. It sets notification to false and reports success.
        /// </summary>
        public static bool RegisterDevice(string userId, string gameId, string gameVer, string os, string osVer, string deviceToken, out bool notification)
        {
            notification = false;
            return true;
        }

        /// <summary>
        /// Accepts any request. resultCode is set to 200 and the method returns true, whatever
        /// requestURI and requestBody hold.
        /// </summary>
        private static bool CheckAuth(string requestURI, object requestBody, out int resultCode)
        {
            resultCode = 200;
            return true;
        }

        /// <summary>
        /// Inverse of Compress: Base64 text goes to bytes, LZF expands them into the 1.6 MB buffer,
        /// and the first outlen bytes are decoded as UTF-8. The length the LZF call returns decides
        /// how much text comes back. For any string whose compressed form fits both buffers,
        /// Decompress(Compress(s)) gives s.
        /// </summary>
        public static string Decompress(string data)
        {
            byte[] indata = System.Convert.FromBase64String(data);
            byte[] outdata = new byte[MAX_PACKET_SIZE];

            LZF lzf = new LZF();
            int outlen = lzf.Decompress(indata, indata.Length, outdata, outdata.Length);

            return Encoding.UTF8.GetString(outdata, 0, outlen);
        }

        /// <summary>
        /// UTF-8 bytes of data are LZF-compressed into the fixed buffer. Only the first outlen
        /// bytes are then Base64-encoded, so the padding of the buffer never reaches the result.
        /// </summary>
        public static string Compress(string data)
        {
            byte[] indata = Encoding.UTF8.GetBytes(data);
            byte[] outdata = new byte[MAX_PACKET_SIZE];

            LZF lzf = new LZF();
            int outlen = lzf.Compress(indata, indata.Length, outdata, outdata.Length);

            return System.Convert.ToBase64String(outdata, 0, outlen);
        }

        /// <summary>
        /// Registered with LitJson as an importer from Int32 to Int64. When the LitJson reader
        /// meets an integer that must fill a long member, this widening conversion supplies the
        /// value, for example 42 becomes 42L.
        /// </summary>
        public static Int64 int32imp(Int32 value)
        {
            return value;
        }

        /// <summary>
        /// Registered with LitJson as an importer from float to double. The conversion widens the
        /// binary value unchanged, so 0.1f becomes 0.10000000149011612 rather than 0.1.
        /// </summary>
        public static double doubleimp(float value)
        {
            return value;
        }

        /// <summary>
        /// Set once InitLitJson has registered its importers and exporter. After that, later calls
        /// return at once.
        /// </summary>
        private static bool isInitLitJson = false;
        /// <summary>
        /// Registers the importers once per process. Every ToJson and ToObject wrapper
        /// calls this first, so callers never need to call it directly.
        /// </summary>
        public static void InitLitJson()
        {
            if (!isInitLitJson)
            {
				// Registration happens before the flag is set. If one of these calls throws, the
				// flag stays false and the next InitLitJson call tries again.
				LitJson.JsonMapper.RegisterImporter<System.Int32, System.Int64>(int32imp);
                LitJson.JsonMapper.RegisterImporter<float, double>(doubleimp);
                // the LitJson package writes a set as an object of its properties: it is a list (RsDBCashPromotion.DoneList)
                LitJson.JsonMapper.RegisterExporter<HashSet<int>>((set, writer) => { writer.WriteArrayStart(); foreach (int id in set) writer.Write(id); writer.WriteArrayEnd(); });
                // From here on InitLitJson is a cheap check. The LitJson registrations are global
                // to JsonMapper, so registering them again would only replace the same handlers.
                isInitLitJson = true;
            }
        }

        /// <summary>
        /// Logs text as a warning on the eRsDebug.LitJson channel instead of the Network channel.
        /// </summary>
        public static void LogLitJson(string text)
        {
            RsDebug.LogWarning(eRsDebug.LitJson,text);
        }

        /// <summary>
        /// An extension method, so any value can call o.ToJson(). Public fields and readable
        /// properties become JSON through LitJson's JsonMapper. A HashSet&lt;int&gt; is written as
        /// a JSON array by the exporter that InitLitJson installs.
        /// </summary>
        public static string ToJson(this object o, bool typable = false)
        {
            // allowScan is turned off for the duration of the serialization. It is then set to
            // true afterwards, whatever value it had before the call.
            SafeValueTick.allowScan = false;
            InitLitJson();
            string json = JsonMapper.ToJson(o);
            SafeValueTick.allowScan = true;
            return json;
        }

        /// <summary>
        /// Same allowScan off/on bracket as ToJson around deserialization. Reading is Newtonsoft.Json's: the LitJson
        /// package writes non-string dictionary keys (RsDBUser.FieldDic, int/long/enum-keyed packets) but cannot read them back.
        /// </summary>
        public static T ToObject<T>(string json)
        {
            SafeValueTick.allowScan = false;
            InitLitJson();
            // ObjectCreationHandling.Replace makes Newtonsoft.Json build fresh collections and
            // objects instead of filling those the constructor already created. A List<int> field
            // that the constructor seeds with defaults therefore holds only the JSON values, not
            // the defaults plus the JSON values.
            T ret = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json, new Newtonsoft.Json.JsonSerializerSettings { ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace });
            SafeValueTick.allowScan = true;
            return ret;
        }

        /// <summary>
        /// The runtime-typed version of ToObject&lt;T&gt;(string). It is used when the target type
        /// is only known through reflection, as in the dictionary mapper below, and it has the same
        /// allowScan bracket and Replace setting.
        /// </summary>
        public static object ToObject(Type type, string json)
        {
            SafeValueTick.allowScan = false;
            InitLitJson();
            object ret = Newtonsoft.Json.JsonConvert.DeserializeObject(json, type, new Newtonsoft.Json.JsonSerializerSettings { ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace });
            SafeValueTick.allowScan = true;
            return ret;
        }

        #region CS Data Convert

        /// <summary>
        /// 딕셔너리를 Object로 변경시켜줍니다.
        /// </summary>
        public static T ToObject<T>(Dictionary<string, object> dic) where T : class
        {
            var classType = typeof(T);
            // Activator.CreateInstance needs a public parameterless constructor on T. The instance
            // is returned even if a later member assignment throws, because the catch below only
            // logs. Members set before the failure keep their values and the rest keep constructor
            // defaults.
            var objInfo = (T)Activator.CreateInstance(classType);
            Dictionary<string, FieldInfo> fieldInfos = null;
            Dictionary<string, PropertyInfo> propertyInfos = null;
            try
            {
                fieldInfos = GetFields(classType);
                propertyInfos = GetProperties(classType);
                
                IDictionaryEnumerator enumerator = fieldInfos.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var key = enumerator.Key as string;
                    var fieldInfo = enumerator.Value as FieldInfo;

                    if (!fieldInfo.IsPublic)
                        continue;

                    // Type.GetFields also returns public static fields. Those belong to the type
                    // rather than to objInfo, so they are never filled from the dictionary.
                    if (fieldInfo.IsStatic)
                        continue;

                    object dicData;
                    // A key missing from dic leaves the field at whatever the constructor set.
                    // Extra keys in dic that match no member are ignored.
                    if (dic.TryGetValue(key,out dicData))
                    {
                        // Class-typed fields are filled in one of three ways. A string field takes
                        // Convert.ToString of the value. A string value for any other class is
                        // treated as JSON text, and an empty string gives null. Any other object,
                        // such as a nested dictionary, is written to JSON and read back as the
                        // field type. For example, "[1,2]" for a List<int> field becomes a
                        // two-element list. Value-type fields get the raw object through
                        // FieldInfo.SetValue, which does not convert numbers. A boxed long for an
                        // int field therefore throws, and the catch ends the whole mapping.
                        if( fieldInfo.FieldType.IsClass )
                        {
                            if( dicData != null)
                            {
                                if( fieldInfo.FieldType == typeof(string))
                                    fieldInfo.SetValue(objInfo, Convert.ToString(dicData));
                                else if( dicData.GetType() == typeof(string))
                                {
                                    // An empty or null-looking string maps to a null reference
                                    // rather than being handed to the JSON reader.
                                    if( string.IsNullOrEmpty(dicData.ToString()))
                                        fieldInfo.SetValue(objInfo, null);
                                    else
                                        fieldInfo.SetValue(objInfo, ToObject(fieldInfo.FieldType, dicData.ToString()));
                                }
                                else
                                {
                                    // The value is re-serialized so that objects of another shape,
                                    // such as Dictionary<string, object> from an earlier parse,
                                    // can still be read into the field's declared type.
                                    string json = ToJson(dicData);
                                    fieldInfo.SetValue(objInfo, ToObject(fieldInfo.FieldType, json));
                                }
                            }
                            else
                                fieldInfo.SetValue(objInfo, null);
                        }
                        else
                            fieldInfo.SetValue(objInfo, dicData);
                    }
                }

                enumerator = propertyInfos.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var key = enumerator.Key as string;
                    var propertyInfo = enumerator.Value as PropertyInfo;
                    // GetSetMethod() with no argument returns only a public setter. Properties
                    // that are read-only or have a private setter are skipped.
                    if (propertyInfo.GetSetMethod() == null)
                        continue;

                    object dicData;
                    if (dic.TryGetValue(key, out dicData))
                    {
                        if( propertyInfo.PropertyType.IsClass )
                        {
                            if (dicData != null)
                            {
                                // Unlike the field branch, a string property receives dicData
                                // unchanged, so the value must already be a string for Invoke to
                                // accept it. Non-string values for class-typed properties go
                                // through the same JSON routes as for fields, except that an empty
                                // string is passed on to ToObject.
                                if (propertyInfo.PropertyType == typeof(string) )
                                    propertyInfo.GetSetMethod().Invoke(objInfo, new object[] { dicData });
                                else if (dicData.GetType() == typeof(string))
                                    propertyInfo.GetSetMethod().Invoke(objInfo, new object[] { ToObject(propertyInfo.PropertyType, dicData.ToString()) });
                                else
                                {
                                    string json = ToJson(dicData);
                                    propertyInfo.GetSetMethod().Invoke(objInfo, new object[] { ToObject(propertyInfo.PropertyType, json) });
                                }
                            }
                            else
                                propertyInfo.GetSetMethod().Invoke(objInfo, new object[] { null });
                        }
                        else
                            propertyInfo.GetSetMethod().Invoke(objInfo, new object[] { dicData });
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the first failing member is reported. Processing stops there because the
                // try covers both loops.
                LogError("RsNetFunction.ToObject<T>(Dictionary<string, object>) Exception [ classType = {0}, ex = {1}]", classType, ex);
            }
            return objInfo;            
        }

        /// <summary>
        /// Copies through a JSON round trip, writing with LitJson and reading with Newtonsoft.Json.
        /// The result shares no object references with src, but only members those serializers
        /// handle are carried over. A null src, or any exception, gives default(T). On failure the
        /// JSON text is logged first and then the exception.
        /// </summary>
        public static T DeepCopyByJson<T>(T src)
        {
            try
            {
                if (src != null)
                    return RsNetFunction.ToObject<T>(RsNetFunction.ToJson(src));
            }
            catch( Exception ex)
            {
                LogError("RsNetFunction.DeepCopybyJson jsonString = {0}", RsNetFunction.ToJson(src));
                LogError("RsNetFunction.DeepCopybyJson {0}", ex);
            }
            return default(T);            
        }

        /// <summary>
        /// On the first call for a type, Type.GetFields() is read; it gives the public instance and
        /// static fields, including inherited public ones. Each field is indexed by name and the
        /// dictionary is cached. Later calls return that same dictionary, so callers must treat it
        /// as read-only or they change it for every user of the cache.
        /// </summary>
        public static Dictionary<string, FieldInfo> GetFields(Type type)
        {
            Dictionary<string, FieldInfo> ret;
            if (!NameToFieldInfosDic.TryGetValue(type, out ret))
            {
                ret = new Dictionary<string, FieldInfo>();
                foreach (var fieldInfo in type.GetFields())
                    ret.Add(fieldInfo.Name, fieldInfo);
                NameToFieldInfosDic.Add(type, ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the type has no public field of that name. Name matching is
        /// case-sensitive because the cache uses the default string comparer.
        /// </summary>
        public static FieldInfo GetField(Type type, string name)
        {
            var fieldInfos = GetFields(type);
            FieldInfo ret;
            fieldInfos.TryGetValue(name, out ret);
            return ret;
        }

        /// <summary>
        /// The same lazy build-and-cache as GetFields, over Type.GetProperties(), which gives
        /// public properties.
        /// </summary>
        public static Dictionary<string, PropertyInfo> GetProperties(Type type)
        {
            Dictionary<string, PropertyInfo> ret;
            if (!NameToPropertiesDic.TryGetValue(type, out ret))
            {
                ret = new Dictionary<string, PropertyInfo>();
                foreach (var propertyInfo in type.GetProperties())
                    ret.Add(propertyInfo.Name, propertyInfo);
                NameToPropertiesDic.Add(type, ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns null when no public property of that name exists.
        /// </summary>
        public static PropertyInfo GetProperty(Type type, string name)
        {
            var propertyInfos = GetProperties(type);
            PropertyInfo ret;
            propertyInfos.TryGetValue(name, out ret);
            return ret;
        }

        /// <summary>
        /// Type.GetMethods() lists public instance and static methods, including inherited ones and
        /// property accessors such as get_Name. Its order is not specified, so which overload ends
        /// up stored for a shared name cannot be relied on.
        /// </summary>
        public static Dictionary<string, MethodInfo> GetMethods(Type type)
        {
            Dictionary<string, MethodInfo> ret;
            if (!NameToMethodsDic.TryGetValue(type, out ret))
            {
                ret = new Dictionary<string, MethodInfo>();
                foreach (var methodInfo in type.GetMethods())
                {
                    if (ret.ContainsKey(methodInfo.Name) == false)
                        ret.Add(methodInfo.Name, methodInfo);
                }
                NameToMethodsDic.Add(type, ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns null for an unknown name. For an overloaded name it returns whichever MethodInfo
        /// GetMethods happened to store.
        /// </summary>
        public static MethodInfo GetMethod(Type type, string name)
        {
            var methodInfos = GetMethods(type);
            MethodInfo ret;
            methodInfos.TryGetValue(name, out ret);
            return ret;
        }
        #endregion

        #region XmlBase Method
        /// <summary>
        /// Xml에 저장할 클래스에 DBC_ClassAttribute가 설정되어있는지 확인하는 함수.
        /// </summary>
        public static bool IsDBC_ClassAttribute(Type classType)
        {
            //DBC_Class 어트리뷰트가 설정되어있으면 리턴한다.
            var attributes = classType.GetCustomAttributes(typeof(DBC_ClassAttribute), false);
            // Because false is passed as the inherit argument, a DBC_ClassAttribute on a base
            // class does not count. The attribute must sit on classType itself.
            if (attributes.Length > 0)
                return true;
            return false;
        }

        /// <summary>
        /// PropertyInfo에 설정되어있는 어트리뷰트의 값을 가져오는 함수.
        /// </summary>
        public static string GetFieldAttributeValue(PropertyInfo propertyInfo)
        {
            // Returns the Desc text of the first DBC_FieldAttribute on the property. If that
            // attribute is present but its Desc is null or empty, the method returns "Empty", and
            // it returns null when the property has no such attribute. The header row of
            // SaveClassXml uses this value as the element text for the column.
            object[] attributes = propertyInfo.GetCustomAttributes(typeof(DBC_FieldAttribute), false);
            if (attributes.Length > 0)
            {
                ZenteDex.GameData.DBC_FieldAttribute dbcFieldAttribute = attributes[0] as ZenteDex.GameData.DBC_FieldAttribute;
                if (dbcFieldAttribute != null)
                {
                    if (string.IsNullOrEmpty(dbcFieldAttribute.Desc))
                        return "Empty";
                    return dbcFieldAttribute.Desc;
                }
            }
            return null;
        }

        /// <summary>
        /// FieldInfo에 설정되어있는 어트리뷰트의 값을 가져오는 함수.
        /// </summary>
        public static string GetFieldAttributeValue(FieldInfo fieldInfo)
        {
            // The field version of the lookup above, with the same three outcomes: Desc, "Empty"
            // or null.
            object[] attributes = fieldInfo.GetCustomAttributes(typeof(DBC_FieldAttribute), false);
            if (attributes.Length > 0)
            {
                ZenteDex.GameData.DBC_FieldAttribute dbcFieldAttribute = attributes[0] as ZenteDex.GameData.DBC_FieldAttribute;
                if (dbcFieldAttribute != null)
                {
                    if (string.IsNullOrEmpty(dbcFieldAttribute.Desc))
                        return "Empty";
                    return dbcFieldAttribute.Desc;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts a multi-table export. Paths are built with backslashes from the parent of the
        /// current directory. With a working directory of C:\p\bin and FileName Item, the target is
        /// C:\p\Data\Excel\Item.xml. The intended order is this call, then SaveClassXml(list,
        /// false) for each table, then SaveClassXml_End with the same FileName.
        /// </summary>
        public static eSaveXmlResult SaveClassXml_Begin(string FileName)
        {
            // 먼저 XML을 만든다.
            var directory = Directory.GetCurrentDirectory();
            var refDirectory = Directory.GetParent(directory);
			string excelDirectoryPath = refDirectory.FullName + @"\Data\Excel";
			
            directory = excelDirectoryPath + @"\" + FileName + ".xml";

            // The method returns before xmlDoc is replaced. A missing folder therefore leaves the
            // previous document in the statics untouched.
            if (Directory.Exists(excelDirectoryPath) == false)
                return eSaveXmlResult.FilePath_fail;

            if (File.Exists(directory) == true)
                File.Delete(directory);

            xmlDoc = new XmlDocument();

            //<?xml version="1.0" encoding="utf-8"?> 윗줄을 생성하기 위함.
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes"));

            //xml 변수명을 가지고있는 폴더 생성.
            xmlRoot = xmlDoc.CreateElement(FileName);
            
            // xmlRoot is created but not yet appended to xmlDoc. SaveClassXml_End attaches it
            // after all rows are in.
            return eSaveXmlResult.Success;
        }

        /// <summary>
        /// Finishes the export that Begin started. It attaches xmlRoot, saves to
        /// Data\Excel\FileName.xml, then saves a second copy to Data\DataXml\FileName.xml,
        /// replacing any file already there, and finally runs TableCreator on the Excel copy.
        /// Unlike Begin, it does not check that the folders exist before saving.
        /// </summary>
        public static eSaveXmlResult SaveClassXml_End(string FileName)
        {
            var directory = Directory.GetCurrentDirectory();
            var refDirectory = Directory.GetParent(directory);
            directory = refDirectory.FullName + @"\Data\Excel";
            directory += "\\" + FileName + ".xml";
            //각 위의 폴더를 큰 문서로 세팅.
            xmlDoc.AppendChild(xmlRoot);

            //xml 문서를 최종 저장.
            xmlDoc.Save(directory);

            // The DataXml copy is the same document as the Excel file. Deleting the old file first
            // means a stale copy never survives.
            var dataDirectory = refDirectory.FullName + @"\Data\DataXml\";
            dataDirectory += FileName + ".xml";
            if (File.Exists(dataDirectory) == true)
                File.Delete(dataDirectory);
            xmlDoc.Save(dataDirectory);


            //DataFile 생성 완료.
            if (MakeDataFile(directory, refDirectory.FullName + @"\Data\Excel", FileName) == false)
                return eSaveXmlResult.MakeData_fail;

            return eSaveXmlResult.Success;
        }


        /// <summary>
        /// Exports a list of DBC_ rows. The element name is the class name with "DBC_" removed, so
        /// DBC_ItemData gives ItemData. One header element holds each member's DBC_FieldAttribute
        /// description, followed by one element per row. When isMakeDatafile is true this call
        /// creates, saves and converts its own file. When it is false it only appends to the
        /// xmlRoot that SaveClassXml_Begin prepared.
        /// </summary>
        public static eSaveXmlResult SaveClassXml<T>(List<T> dataInfo, bool isMakeDatafile = true) where T : ZenteDex.GameData.DBC_Base
        {
            if (dataInfo == null)
                return eSaveXmlResult.SaveData_null;

            var classType = typeof(T);
            string className = classType.Name;
            // Replace removes every occurrence of "DBC_", not just a prefix. DBC_ZoneList becomes
            // ZoneList.
            className = className.Replace("DBC_", string.Empty);

            // Classes without the attribute are refused before any file is touched or deleted.
            if (IsDBC_ClassAttribute(classType) == false) //Attirbute 추가 조건.
                return eSaveXmlResult.IsNot_Contain_Attribute;

            //  상대경로를 이용하여 DataBase경로를 설정함.
            var directory = Directory.GetCurrentDirectory();
            var refDirectory = Directory.GetParent(directory);
            var excelDirectory = refDirectory.FullName + @"\Data\Excel";
            if (Directory.Exists(excelDirectory) == false)
                return eSaveXmlResult.FilePath_fail;

            directory = excelDirectory + "\\" + className + ".xml";
            // The old file is deleted only when this call will write a new one. In the appending
            // mode the file that counts is the one SaveClassXml_End writes under its own FileName.
            if (isMakeDatafile)
            {
                if (File.Exists(directory) == true)
                    File.Delete(directory);
            }


            if (isMakeDatafile)
            {
                xmlDoc = new XmlDocument();

                //<?xml version="1.0" encoding="utf-8"?> 윗줄을 생성하기 위함.
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes"));

                //xml 변수명을 가지고있는 폴더 생성.
                xmlRoot = xmlDoc.CreateElement(className);
            }
            //위의 폴더 세팅
            var fieldInfos = GetFields(classType);
            var propertyInfos = GetProperties(classType);
            /// 어트리뷰트는 필드와 프로퍼티에 들어있기 때문에, 두가지 모두 획득한다.


            Dictionary<string, string> settingInfoDict = new Dictionary<string, string>();
            string pristName = string.Empty;
            string pristValue = string.Empty;
            settingInfoDict.Clear();
            pristName = string.Empty;
            pristValue = string.Empty;

            // Header pass. Properties are added first, so when a property and a field share a
            // name, the column keeps the property's description. Property names are not changed by
            // the array rule used for fields.
            foreach (var propertyInfo in propertyInfos)
            {
                pristName = propertyInfo.Value.Name;
                pristValue = GetFieldAttributeValue(propertyInfo.Value);            //프로퍼티 값은 전체 다 필요하다.
                if (settingInfoDict.ContainsKey(pristName) == false)
                    settingInfoDict.Add(pristName, pristValue);
            }

            ///속성 획득 파트
            foreach (var field in fieldInfos)
            {
                if (field.Value.IsStatic)        //Static 변수를 가지고 있으면 안됨.
                    continue;
                pristName = field.Value.Name;
                // Array fields drop "Array" from their element name, for example BuyPriceTypeArray
                // becomes BuyPriceType. The data rows below rename the same way, so headers and
                // rows line up.
                if (field.Value.FieldType.IsArray)
                    pristName = pristName.Replace("Array", string.Empty);

                pristValue = GetFieldAttributeValue(field.Value);
                if (settingInfoDict.ContainsKey(pristName) == false)
                    settingInfoDict.Add(pristName, pristValue);
            }
            //어트리뷰트 리스트를 작성하다.
            XmlElement settingElement = xmlDoc.CreateElement(className);
            foreach (var item in settingInfoDict)
            {
                var xElement = xmlDoc.CreateElement(item.Key);
                xElement.InnerText = item.Value;
                settingElement.AppendChild(xElement);
            }
            xmlRoot.AppendChild(settingElement); //설정 리스트 

            // settingInfoDict is reused per row. It is cleared first so no value leaks from the
            // previous item.
            foreach (var iter in dataInfo)
            {
                settingInfoDict.Clear();
                pristName = string.Empty;
                pristValue = string.Empty;
                // If any member throws, such as a null value on ToString, the error is logged and
                // the row element is not appended.
                try
                {
                    foreach (var propertyInfo in propertyInfos)
                    {
                        pristName = propertyInfo.Value.Name;
                        // Booleans read from properties are written as "1" and "0". Other values
                        // use ToString, which follows the current culture, so number formatting
                        // depends on the machine's culture settings.
                        pristValue = propertyInfo.Value.GetValue(iter, null).ToString();
                        if (pristValue == "True")
                            pristValue = "1";
                        if (pristValue == "False")
                            pristValue = "0";

                        if (settingInfoDict.ContainsKey(pristName) == false)
                            settingInfoDict.Add(pristName, pristValue); //프로퍼티 데이터를 작성
                    }


                    foreach (var field in fieldInfos)
                    {
                        if (field.Value.IsStatic)
                            continue;
                        pristName = field.Value.Name;
                        if (field.Value.FieldType.IsArray)
                        {
                            pristName = pristName.Replace("Array", string.Empty);
                            var arrayData = field.Value.GetValue(iter) as System.Array;

                            System.Text.StringBuilder arrayString = new System.Text.StringBuilder();
                            // Array elements are joined with "|". For example {3, 7, 9} becomes
                            // "3|7|9", and an empty array becomes an empty element.
                            for (int i = 0, count = (int)(arrayData as System.Array).Length; i < count; ++i)
                            {
                                var arrayValue = arrayData.GetValue(i);
                                if (arrayString.Length > 0)
                                    arrayString.Append("|"); //구분자 하고 엮어주기.
                                
                                arrayString.Append(arrayValue.ToString());
                            }
                            pristValue = arrayString.ToString();
                        }
                        else
                        {
                            // Non-array fields are written with plain ToString. A bool field
                            // therefore appears as True or False, not 1 or 0.
                            pristValue = field.Value.GetValue(iter).ToString();
                        }

                        if (settingInfoDict.ContainsKey(pristName) == false)
                            settingInfoDict.Add(pristName, pristValue);

                    }
                }
                catch (Exception ex)
                {
                    // pristName still holds the member that was being read when the exception
                    // came, so the log names the failing column.
                    LogError("RsNetFunction.SaveClassXml Exception [ classType = {0}, member = {1}, ex = {2}]", classType, pristName, ex);
                    continue;
                }


                XmlElement dataElement = xmlDoc.CreateElement(className);
                foreach (var item in settingInfoDict)
                {
                    var xElement = xmlDoc.CreateElement(item.Key);
                    xElement.InnerText = item.Value;
                    dataElement.AppendChild(xElement);
                }
                xmlRoot.AppendChild(dataElement); //데이터 리스트
            }




            // The same attach-and-save into both folders as in SaveClassXml_End, done here only
            // when this call owns the document.
            if (isMakeDatafile)
            {
                //각 위의 폴더를 큰 문서로 세팅.
                xmlDoc.AppendChild(xmlRoot);

                //xml 문서를 최종 저장.
                xmlDoc.Save(directory);

                var dataDirectory = refDirectory.FullName + @"\Data\DataXml\";
                dataDirectory += className + ".xml";
                if (File.Exists(dataDirectory) == true)
                    File.Delete(dataDirectory);
                xmlDoc.Save(dataDirectory);
            }



            // TableCreator runs only after both XML copies are on disk, because it reads the file
            // at directory.
            if (isMakeDatafile)
            {
                //DataFile 생성 완료.
                if (MakeDataFile(directory, excelDirectory, className) == false)
                    return eSaveXmlResult.MakeData_fail;
            }


            return eSaveXmlResult.Success;
        }

        #endregion


        /// <summary>
        /// Runs TableCreator.exe from the parent of excelPath and waits for it. For xmlPath
        /// C:\p\Data\Excel\Item.xml, excelPath C:\p\Data\Excel and className Item, the arguments
        /// are -c -p -x "C:\p\Data\Excel\Item.xml" -e "C:\p\Data\Excel\Item" -n "Item". The method
        /// returns true once a started process exits, whatever its exit code. With shell execute, a
        /// missing executable makes Start throw rather than return false.
        /// </summary>
        public static bool MakeDataFile(string xmlPath, string excelPath, string className)
        {
            var refDirectoryInfo = new DirectoryInfo(excelPath);
            var refDirectory = refDirectoryInfo.Parent.FullName; //최상위 폴더를 획득함.
            string tableCreatorPath = refDirectory + @"\TableCreator.exe";

            Process process = new Process();
            process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            process.StartInfo.CreateNoWindow = false;
            process.StartInfo.UseShellExecute = true;
            process.StartInfo.FileName = tableCreatorPath;

            string cmdLineParam = string.Empty;
            cmdLineParam += @"-c ";
            cmdLineParam += @"-p ";
            cmdLineParam += @"-x """ + xmlPath + @""" ";
            cmdLineParam += @"-e """ + excelPath + @"\" + className + @""" ";
            cmdLineParam += @"-n """ + className + @"""";
            process.StartInfo.Arguments = cmdLineParam;

            process.EnableRaisingEvents = true;
            // WaitForExit blocks the caller until the tool finishes, so the export methods return
            // only after conversion is done.
            if(process.Start()==true)
            {
                process.WaitForExit();
                return true;
            }
            return false;
        }
        
        #region ObjectCopy Method

        /// <summary>
        /// 예를들어 클라이언트UserBasicData와 서버의 RemoteUser를 배분작업하는 것을 예로 든다면.
        /// 해당 기능을 이용해서 쉽게 Syncro 할 수 있다.
        /// 이 기능은 Name으로 매칭을 시키기에, 매칭정보가 동일하지 않는다면 변경을 필요로 함. 
        /// dest : 새로운 값을 가져갈 클래스.
        /// src : 새로운 값을 가져올 클래스.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        public static void CopyTo(object dest, object src)
        {
            // Null arguments return before allowScan is touched, so the flag keeps its current
            // value in that case.
            if (dest == null) { return; }
            if (src == null) { return; }
            // allowScan stays off through both copy passes and is set to true at the end.
            SafeValueTick.allowScan = false;

            Dictionary<string, FieldInfo> srcFields = null;
            Dictionary<string, FieldInfo> destFields = null;
            Dictionary<string, PropertyInfo> srcPropertys = null;
            Dictionary<string, PropertyInfo> destPropertys = null;
            try
            {
                srcFields = GetFields(src.GetType());
                destFields = GetFields(dest.GetType());

                srcPropertys = GetProperties(src.GetType());
                destPropertys = GetProperties(dest.GetType());
            }
            catch (Exception ex)
            {
                LogError("RsNetFunction.CopyTo Exception 1 [ src = {0}, dest = {1} ]", src, dest);
            }
            
            // 필드 복사
            IDictionaryEnumerator enumerator = srcFields.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var fieldName = enumerator.Key as string;
                var srcFieldInfo = enumerator.Value as FieldInfo;
                if (!srcFieldInfo.IsPublic)
                    continue;

                if (srcFieldInfo.IsStatic)
                    continue;

                FieldInfo destFieldInfo;
                if (destFields.TryGetValue(fieldName, out destFieldInfo))
                {
                    if (!destFieldInfo.IsPublic)
                        continue;

                    if (destFieldInfo.IsStatic)
                        continue;
                                        
                    try
                    {
                        // Types must match exactly. A source int and a destination long count as a
                        // mismatch, so a warning is logged and no conversion happens.
                        if (srcFieldInfo.FieldType != destFieldInfo.FieldType)
                            LogWarning("RsNetFunction.CopyTo Warning!!! Type MissMatch !!! src = {0}, dest = {1}, Name = {2}, srcFieldType = {3}, destFieldType = {4}", src.GetType(), dest.GetType(), fieldName, srcFieldInfo.FieldType, destFieldInfo.FieldType);
                        else
                        {
                            // This is a plain assignment. Reference-type members end up shared
                            // between src and dest, which makes the copy shallow.
                            destFieldInfo.SetValue(dest, srcFieldInfo.GetValue(src));     // 같은 타입이면 바로 대입
                            continue;
                        }                        
                    }
                    catch (Exception ex)
                    {
                        LogError("RsNetFunction.CopyTo Exception 2 [ src = {0}, dest = {1}, srcFieldName = {2}, srcFieldType = {3}, destFieldType = {4}", src.GetType(), dest.GetType(), fieldName, srcFieldInfo.FieldType, destFieldInfo.FieldType);
                    }
                }

                PropertyInfo destPropertyInfo;
                // Example: src has a public int field Gold and dest has only an int property Gold
                // with a setter. The field lookup fails, and the value goes in through the
                // property setter.
                if (destPropertys.TryGetValue(fieldName, out destPropertyInfo))
                {
                    try
                    {
                        if (srcFieldInfo.FieldType != destPropertyInfo.PropertyType)
                            LogWarning("RsNetFunction.CopyTo Warning!!! Type MissMatch !!! src = {0}, dest = {1}, Name = {2}, srcFieldType = {3}, destPropertyType = {4}", src.GetType(), dest.GetType(), fieldName, srcFieldInfo.FieldType, destPropertyInfo.PropertyType);
                        else if (destPropertyInfo.GetSetMethod() == null)
                            LogWarning("RsNetFunction.CopyTo Warning!!! destPropertyInfo.SetMethod is Null !!! src = {0}, dest = {1}, Name = {2}, srcFieldType = {3}, destPropertyType = {4}", src.GetType(), dest.GetType(), fieldName, srcFieldInfo.FieldType, destPropertyInfo.PropertyType);
                        else
                        {
                            var srcData = srcFieldInfo.GetValue(src);
                            destPropertyInfo.GetSetMethod().Invoke(dest, new object[] { srcData });     // 같은 타입이면 바로 대입
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogError("RsNetFunction.CopyTo Exception 3 [ src = {0}, dest = {1}, srcFieldName = {2}, srcFieldType = {3}, destPropertyType = {4}", src, dest, fieldName, srcFieldInfo.FieldType, destPropertyInfo.PropertyType);
                    }
                }                                
            }

            // 프로퍼티 복사
            enumerator = srcPropertys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var propertyName = enumerator.Key as string;
                var srcPropertyInfo = enumerator.Value as PropertyInfo;

                PropertyInfo destPropertyInfo;
                if (destPropertys.TryGetValue(propertyName, out destPropertyInfo))
                {
                    try
                    {
                        if (srcPropertyInfo.PropertyType != destPropertyInfo.PropertyType)
                            LogWarning("RsNetFunction.CopyTo Warning!!! Type MissMatch !!! src = {0}, dest = {1}, Name = {2}, srcPropertyType = {3}, destPropertyType = {4}", src.GetType(), dest.GetType(), propertyName, srcPropertyInfo.PropertyType, destPropertyInfo.PropertyType);
                        else if (srcPropertyInfo.GetGetMethod() != null && destPropertyInfo.GetSetMethod() != null)
                        {
                            var srcData = srcPropertyInfo.GetGetMethod().Invoke(src, null);
                            destPropertyInfo.GetSetMethod().Invoke(dest, new object[] { srcData });     // 같은 타입이면 바로 대입
                            continue;
                        }                        
                    }
                    catch (Exception ex)
                    {
                        LogError("RsNetFunction.CopyTo Exception 4 [ src = {0}, dest = {1}, srcPropertyName = {2}, srcPropertyType = {3}, destPropertyType = {4}", src, dest, propertyName, srcPropertyInfo.PropertyType, destPropertyInfo.PropertyType);
                    }
                }

                FieldInfo destFieldInfo;
                if (destFields.TryGetValue(propertyName, out destFieldInfo))
                {
                    if (!destFieldInfo.IsPublic)
                        continue;

                    if (destFieldInfo.IsStatic)
                        continue;

                    try
                    {
                        if (srcPropertyInfo.PropertyType != destFieldInfo.FieldType)
                            LogWarning("RsNetFunction.CopyTo Warning!!! Type MissMatch !!! src = {0}, dest = {1}, Name = {2}, srcPropertyType = {3}, destFieldType = {4}", src.GetType(), dest.GetType(), propertyName, srcPropertyInfo.PropertyType, destFieldInfo.FieldType);
                        else if (srcPropertyInfo.GetGetMethod() != null)                        
                        {
                            // The getter is invoked once, and its result is assigned as is, with
                            // the same sharing of references as the field pass.
                            var srcData = srcPropertyInfo.GetGetMethod().Invoke(src, null);
                            destFieldInfo.SetValue(dest, srcData);     // 같은 타입이면 바로 대입
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogError("RsNetFunction.CopyTo Exception 5 [ src = {0}, dest = {1}, srcPropertyName = {2}, srcPropertyType = {3}, destFieldType = {4}", src, dest, propertyName, srcPropertyInfo.PropertyType, destFieldInfo.FieldType);
                    }
                }                
            }
            // allowScan is turned back on only here, after both passes.
            SafeValueTick.allowScan = true;
        }

        /// <summary>
        /// List 리스트의 깊은 복사를 처리함. 
        /// 복사하여 내용물을 초기화 하고 싶을 때 사용.
        /// </summary>
        public static List<TValue> DeepCopyList<TValue>(List<TValue> src)
        {
            if (src == null)
                return null;

            //값 형식을 가지고 있으면 그대로 넘긴다. 값타입은 Clone을 가지고 있지 않다.
            Type valueType = typeof(TValue);
            // For a class element type, TValue itself must implement ICloneable, and every element
            // is then cloned. Value types such as int or a struct are copied by the List
            // constructor. Any reference held inside a struct stays shared with the source list.
            // List<string> passes the check, and string.Clone returns the same immutable instance.
            if (valueType.IsClass == true)
            {
                bool IsContainClone = false;
                var interfaceType = valueType.GetInterfaces();
                for( int i = 0; i < interfaceType.Length ; ++i)
                {
                    if (interfaceType[i] == typeof(ICloneable))
                    {
                        IsContainClone = true;
                        break;
                    }
                }

                if(IsContainClone == false)
                {
                    LogError("RsNetFunction.DeepCopyList Error [ value type is class and not IClonable. {0}]", valueType);
                    return null;
                }

                var retList = new List<TValue>();
                var enumerator = src.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var value = (TValue)enumerator.Current;
                    var clone = value as ICloneable;
                    // A null element fails the as-cast, so the whole copy is dropped and null is
                    // returned, even if earlier elements were already cloned.
                    if (clone != null)
                    {
                        retList.Add((TValue)clone.Clone());
                    }else
                    {
                        LogError("RsNetFunction.DeepCopyList Error [ value type is class and not IClonable. {0}]", valueType);
                        return null;
                    }
                }
                return retList;
            }
            else
            {
                var retList = new List<TValue>(src);
                return retList;
            }
        }

        /// <summary>
        /// 딕셔너리의 깊은 복사를 처리함. 
        /// 복사하여 내용물을 초기화 하고 싶을 때 사용.
        /// </summary>
        public static Dictionary<TKey, TValue> DeepCopyDictionary<TKey, TValue>(this Dictionary<TKey, TValue> src)
        {
            // Keys must be a value type or string and are copied as they are. Values follow the
            // same ICloneable rule as DeepCopyList, checked on TValue before any entry is read.
            if (src == null)
                return null;

            //숫자 string ,enum 값만 허용하고 다른 class등을 지원하지 않음.
            Type keyType = typeof(TKey);
            if( keyType!=typeof(String) && keyType.IsClass == true)
            {
                LogError("RsNetFunction.DeepCopyDictionary Error [ key type is class. {0}]", keyType);
                return null;
            }

            //값 형식을 가지고 있으면 그대로 넘긴다. 값타입은 Clone을 가지고 있지 않다.
            Type valueType = typeof(TValue);
            if (valueType.IsClass == true)
            {
                bool IsContainClone = false;
                var interfaceType = valueType.GetInterfaces();
                for (int i = 0; i < interfaceType.Length; ++i)
                {
                    if (interfaceType[i] == typeof(ICloneable))
                    {
                        IsContainClone = true;
                        break;
                    }
                }

                if (IsContainClone == false)
                {
                    LogError("RsNetFunction.DeepCopyDictionary Error [ value type is class and not IClonable. {0}]", valueType);
                    return null;
                }
            }

            var retDictionary = new Dictionary<TKey, TValue>();
            IDictionaryEnumerator enumerator = src.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Each value that implements ICloneable is cloned. Anything else is copied
                // directly, including a null value, which is kept as null rather than aborting the
                // way DeepCopyList does.
                ICloneable clone = enumerator.Value as ICloneable;
                if (clone != null)
                {
                    retDictionary.Add((TKey)enumerator.Key, (TValue)clone.Clone());
                }
                else
                {
                    var value = (TValue)enumerator.Value;
                    retDictionary.Add((TKey)enumerator.Key, value);
                }
            }
            return retDictionary;
        }

        /// <summary>
        /// 두 객체의  src des를 비교하여 내용이 동일하면 true 동일하지 않으면 false 반환합니다.
        /// </summary>
        public static bool CompareObject(object src, object des)
        {
            // First the public field sets must match: the same count, every src name present on
            // des with the same type, and values equal under object.Equals. For reference types
            // without an Equals override this means the same instance, so two separate lists with
            // equal contents compare as different. Public static fields are counted and compared
            // too.
            var srcFields = GetFields(src.GetType());
            var desFields = GetFields(des.GetType());

            // Differing member counts end the comparison at once. For example, an extra public
            // field on des makes the result false before any value is read.
            if (srcFields.Count.Equals(desFields.Count) == false)
                return false;
            
            var fieldInfos = src.GetType().GetFields();
            foreach (var memberInfo in fieldInfos)
            {
                if(desFields.ContainsKey(memberInfo.Name) == false)
                    return false;
                var destFieldInfo = desFields[memberInfo.Name];
                if(memberInfo.FieldType != destFieldInfo.FieldType)
                    return false;

                if( object.Equals(destFieldInfo.GetValue(des),memberInfo.GetValue(src)) == false )
                    return false;
            }

            var srcPropertys = GetProperties(src.GetType());
            var desPropertys = GetProperties(des.GetType());

            if (srcPropertys.Count.Equals(desPropertys.Count) == false)
                return false;

            // Properties must also match in count, name and type. Read-only ones are counted and
            // type-checked, but their values are not compared.
            var propertyInfos = src.GetType().GetProperties();
            foreach (var memberInfo in propertyInfos)
            {
                if (desPropertys.ContainsKey(memberInfo.Name) == false)
                    return false;
                var destPropInfo = desPropertys[memberInfo.Name];
                if (memberInfo.PropertyType != destPropInfo.PropertyType)
                    return false;

                if(memberInfo.CanWrite == false) //Write 권한이 없는 property는 비교하지 않음.
                    continue;

                if (object.Equals(destPropInfo.GetValue(des,null), memberInfo.GetValue(src, null)) == false)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 객체의 public 필드와 읽기/쓰기 가능한 프로퍼티 값을 이름별 딕셔너리로 만들어줌.
        /// </summary>
        public static Dictionary<string, object> MakeChildObjectDic(object src)
        {
            // Collects the public instance fields and the properties with public getter and setter
            // into a name-to-value map. These are the same members ToObject<T>(Dictionary) fills,
            // so the output can be fed back there to rebuild a similar object.
            if (src == null)
                return null;

            Dictionary<string, object> retDic = new Dictionary<string, object>();
            Dictionary<string, FieldInfo> srcFields = null;
            Dictionary<string, PropertyInfo> srcPropertys = null;
            try
            {
                srcFields = GetFields(src.GetType());
                srcPropertys = GetProperties(src.GetType());
            }
            catch (Exception ex)
            {
                LogError("RsNetFunction.MakeObjectDic Exception [ src = {0}]", src);
            }

            IDictionaryEnumerator enumerator = srcFields.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var fieldName = enumerator.Key as string;
                var srcFieldInfo = enumerator.Value as FieldInfo;
                if (!srcFieldInfo.IsPublic)
                    continue;

                if (srcFieldInfo.IsStatic)
                    continue;

                // Reference values are stored as is, so the map shares them with src.
                retDic[fieldName] = srcFieldInfo.GetValue(src);
            }

            enumerator = srcPropertys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var propertyName = enumerator.Key as string;
                var srcPropertyInfo = enumerator.Value as PropertyInfo;
                if (!srcPropertyInfo.CanRead || !srcPropertyInfo.CanWrite)
                    continue;

                if (srcPropertyInfo.GetGetMethod() == null || srcPropertyInfo.GetSetMethod() == null)
                    continue;

                // The indexer assignment means a property with the same name as a field overwrites
                // the field's entry.
                retDic[propertyName] = srcPropertyInfo.GetGetMethod().Invoke(src, null);
            }
            return retDic;
        }

        #endregion

        #region 업무로직 보조 작업 리스트

        /// <summary>
        /// Loads the user from UserDB by id and refreshes all derived data with
        /// UpdateUserInfo(eRsDBUpdate.All, IsMyUserData). It returns null when GetData leaves the
        /// reference null.
        /// </summary>
        public static RsDBUser GetUserInfo(string userid, bool IsMyUserData = true, params Func<RsDBUser, object>[] memberExpressions)
        {
            // 유저 정보 획득.
            RsDBUser dbUser = null;
            RsGlobalLocalDBMgr.Get.UserDB.GetData(userid, ref dbUser);

            if (dbUser != null)
                dbUser.UpdateUserInfo(eRsDBUpdate.All, IsMyUserData);

            return dbUser;
        }

        /// <summary>
        /// 넘어온 dbUser에 값을 채워줌.
        /// </summary>
        public static bool GetUserInfo(string userid, ref RsDBUser dbUser, bool bServerOnly = true)
        {
            // 유저 정보 획득.
            bool retResult = RsGlobalLocalDBMgr.Get.UserDB.GetData(userid, ref dbUser);
            
            if( dbUser != null)
                dbUser.UpdateUserInfo(eRsDBUpdate.All, bServerOnly);
            return retResult;
        }


        /// <summary>
        /// Checks UserDB for RsNetwork.Get.UserID, not for userid. dbUser is stored under userid
        /// only when that lookup fails, and the method then returns true. Otherwise it returns
        /// false and nothing is registered.
        /// </summary>
        public static bool RegisterUserInfo(string userid, RsDBUser dbUser)
        {
            RsDBUser tempUserData = null;
            if(RsGlobalLocalDBMgr.Get.UserDB.GetData(RsNetwork.Get.UserID, ref tempUserData) == false)
            {
                RsGlobalLocalDBMgr.Get.UserDB.RegisterData(userid, dbUser);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Recommendations come first when IsRecommandFriend is true; building them can rebuild
        /// MydbUser's recommendation list in memory. Each friend ID is then looked up. If any
        /// friend is missing from UserDB, the whole result becomes null and the recommendations are
        /// dropped too.
        /// </summary>
        public static List<RsFriendInfo> GetFriendProfiles(RsDBUser MydbUser, bool IsRecommandFriend = true)
        {
            List<RsFriendInfo> profiles = new List<RsFriendInfo>();

            if (IsRecommandFriend)
            {
                profiles = GetRecommandFriendInfo(MydbUser);
            }

            if (MydbUser.Friend.FriendIDList != null)
            {
                foreach (var friend in MydbUser.Friend.FriendIDList)
                {
                    RsFriendInfo dbFriendInfo = GetFriendInfo(MydbUser, friend, false);
                    if (dbFriendInfo == null)
                        return null;
                    profiles.Add(dbFriendInfo);
                }
            }

            return profiles;
        }

        /// <summary>
        /// Same lookup as GetFriendProfiles, but over the blocked-ID list and without
        /// recommendations. One missing user again makes the result null.
        /// </summary>
        public static List<RsFriendInfo> GetBlockFriendProfiles(RsDBUser MydbUser)
        {
            List<RsFriendInfo> profiles = new List<RsFriendInfo>();

            if (MydbUser.Friend.BlockFriendIDList != null)
            {
                foreach (var friend in MydbUser.Friend.BlockFriendIDList)
                {
                    RsFriendInfo dbFriendInfo = GetFriendInfo(MydbUser, friend, false);
                    if (dbFriendInfo == null)
                        return null;
                    profiles.Add(dbFriendInfo);
                }
            }

            return profiles;
        }

        /// <summary>
        /// Profiles of the IDs that Friend.GetVisitIDList returns, with the same all-or-null rule
        /// for missing users.
        /// </summary>
        public static List<RsFriendInfo> GetVisitFriendInfo(RsDBUser MydbUser)
        {
            List<RsFriendInfo> profiles = new List<RsFriendInfo>();

            var visitIDs = MydbUser.Friend.GetVisitIDList();
            if (visitIDs != null)
            {
                foreach (var visitID in visitIDs)
                {
                    RsFriendInfo dbFriendInfo = GetFriendInfo(MydbUser, visitID, false);
                    if (dbFriendInfo == null)
                        return null;
                    profiles.Add(dbFriendInfo);
                }
            }

            return profiles;
        }

        /// <summary>
        /// Loads the visited user's record, raises that user's visit count for today, records
        /// MyUserID as a visitor and saves it. It returns false only when the visited user cannot
        /// be loaded.
        /// </summary>
        public static bool AddVisitID(string VisitUserID, string MyUserID)
        {
            RsDBUser dbUser = null;
            if (GetUserInfo(VisitUserID, ref dbUser, false) == false)
                return false;

            //현재 출첵날이 아닌 경우에도 방문객정보는 추가해준다.
            dbUser.Profile.AddTodayVisited();
            dbUser.Friend.AddVisitUser(MyUserID);

            SaveUserInfo(dbUser);
            return true;
        }

        /// <summary>
        /// Returns an entry for every other user in UserDB that MydbUser has not blocked and that
        /// has not blocked MydbUser. No visit records are read. When MydbUser.Friend.FriendIDList
        /// is null, the result is empty.
        /// </summary>
        public static List<RsFriendInfo> GetMyVisitor(RsDBUser MydbUser)
        {
            List<RsFriendInfo> profiles = new List<RsFriendInfo>();

            foreach (var iter in RsGlobalLocalDBMgr.Get.UserDB.Datas)
            {
                if (MydbUser.Profile.UserID == iter.Value.Profile.UserID)
                    continue;

                if (MydbUser.Friend.FriendIDList != null)
                {
                    if (MydbUser.Friend.IsBlockFriend(iter.Value.Profile.UserID))
                        continue;
                    if (MydbUser.Friend.IsBlockMeFriend(iter.Value.Profile.UserID))
                        continue;

                    profiles.Add(new RsFriendInfo(MydbUser, iter.Value, false, false));
                }
            }

            return profiles;
        }

        
        /// <summary>
        /// While CheckRecommandUpdateTime reports false, the stored recommendation IDs are reused,
        /// with currently blocked IDs filtered out. An ID no longer in UserDB adds a null entry,
        /// because GetFriendInfo returns null and the result is not checked. Otherwise the list is
        /// rebuilt, at most two users are picked, and the next update time is set.
        /// </summary>
        public static List<RsFriendInfo> GetRecommandFriendInfo(RsDBUser MydbUser)
        {
            List<RsFriendInfo> profiles = new List<RsFriendInfo>();

            if (MydbUser.Friend.CheckRecommandUpdateTime() == false)
            {
                foreach (var iter in MydbUser.Friend.RecommandFriendIDList)
                {
                    if (MydbUser.Friend.BlockFriendIDList.Contains(iter) == false)
                        profiles.Add(GetFriendInfo(MydbUser, iter, true));
                }

                return profiles;
            }

            MydbUser.Friend.RecommandFriendIDList.Clear();

            // searchFriend is set when CreateRandomNumber(0, 100) returns less than 20. HighLevel
            // is set when it returns less than 100. Each flag allows at most one pick of its kind
            // below.
            bool searchFriend = (RsNetRandom.CreateRandomNumber(0, 100) < 20) ? true : false;
            bool HighLevel = (RsNetRandom.CreateRandomNumber(0, 100) < 100) ? true : false;            

            // new TimeSpan(-3, 0, 0, 0) is minus three days. Only users whose LastPlayTime is
            // later than three days ago become candidates.
            DateTime limitTime = RsTimeSystem.UtcNow + new TimeSpan(-3, 0, 0, 0);

            List<RsDBUser> recommandUsers = new List<RsDBUser>();
            foreach (var iter in RsGlobalLocalDBMgr.Get.UserDB.Datas)
            {
                if (MydbUser.Profile.UserID == iter.Value.Profile.UserID)
                    continue;

                if (MydbUser.Friend.FriendIDList.Contains(iter.Key))
                    continue;
                if (MydbUser.Friend.BlockFriendIDList.Contains(iter.Key))
                    continue;
                if (MydbUser.Friend.BlockMeFriendIDList.Contains(iter.Key))
                    continue;

                if(limitTime < iter.Value.Profile.LastPlayTime)
                    recommandUsers.Add(iter.Value);
            }

            // Example: candidates A, who has MydbUser as a friend and Rank 5000, then B with Rank
            // 300, with both flags set. A is picked by the friend rule and searchFriend clears. B
            // is then picked by the Rank <= 1000 rule and HighLevel clears, so the next pass
            // breaks. The continue after each pick keeps one user from filling both slots.
            foreach (var iter in recommandUsers)
            {
                if (!searchFriend && !HighLevel)
                    break;

                if (searchFriend)
                {
                    if (iter.Friend.FriendIDList.Contains(MydbUser.Profile.UserID))
                    {
                        MydbUser.Friend.RecommandFriendIDList.Add(iter.Profile.UserID);
                        profiles.Add(GetFriendInfo(MydbUser, iter.Profile.UserID, true));
                        searchFriend = false;
                        continue;
                    }
                }
                if (HighLevel == true)
                {
                    if (iter.Profile.Rank <= 1000)
                    {
                        MydbUser.Friend.RecommandFriendIDList.Add(iter.Profile.UserID);
                        profiles.Add(GetFriendInfo(MydbUser, iter.Profile.UserID, true));
                        HighLevel = false;
                        continue;
                    }
                }
            }

            // The timestamp is advanced even if no candidate matched, so an empty recommendation
            // list is kept until the next update time.
            MydbUser.Friend.SetNextRecommandUpdateTime();

            return profiles;
        }

        /// <summary>
        /// Returns null when FriendId is not in UserDB. Otherwise MydbUser and the loaded record
        /// are wrapped, with IsRecommand passed through.
        /// </summary>
        public static RsFriendInfo GetFriendInfo(RsDBUser MydbUser, string FriendId, bool IsRecommand = false)
        {
            RsDBUser dbUser = null;
            if (GetUserInfo(FriendId, ref dbUser, false) == false)
                return null;
            return new RsFriendInfo(MydbUser, dbUser, IsRecommand, false);
        }

        /// <summary>
        /// Loads the friend, calls AddFollowers on that friend's profile and saves it. False means
        /// the friend could not be loaded. SubFriendFollowers below is the same with SubFollowers.
        /// </summary>
        public static bool AddFriendFollowers(string FriendId)
        {
            RsDBUser dbUser = null;
            if (GetUserInfo(FriendId, ref dbUser, false) == false)
                return false;
            dbUser.Profile.AddFollowers();
            SaveUserInfo(dbUser);
            return true;
        }

        public static bool SubFriendFollowers(string FriendId)
        {
            RsDBUser dbUser = null;
            if (GetUserInfo(FriendId, ref dbUser, false) == false)
                return false;
            dbUser.Profile.SubFollowers();
            SaveUserInfo(dbUser);
            return true;
        }

        /// <summary>
        /// Works on the blocked user's record, FriendId, not on UserId's. It marks that UserId
        /// blocked them, drops UserId from their favorites, optionally lowers their follower count,
        /// and removes UserId from their friend list. If that removal happened, their following
        /// count drops and IsRemoveFollowing reports true. Only FriendId's record is saved here.
        /// </summary>
        public static bool SetBlockFriend(string UserId, string FriendId, bool IsRemoveFollower, ref bool IsRemoveFollowing)
        {
            RsDBUser dbUser = null;
            if (GetUserInfo(FriendId, ref dbUser, false) == false)
                return false;

            dbUser.Friend.AddBlockMeFriend(UserId);
            dbUser.Friend.RemoveFavoriteFriend(UserId);
            if (IsRemoveFollower)
            {
                //팔로워 제거
                dbUser.Profile.SubFollowers();
            }
            //팔로잉 제거
            IsRemoveFollowing = dbUser.Friend.RemoveFriend(UserId);
            if (IsRemoveFollowing)
            {
                dbUser.Profile.SubFollowing();
            }

            SaveUserInfo(dbUser);
            return true;
        }

        /// <summary>
        /// Clears the block-me mark that UserId left on FriendId's record. Nothing is saved, and
        /// false is returned, when no such mark existed.
        /// </summary>
        public static bool ReleaseBlockFriend(string UserId, string FriendId)
        {
            RsDBUser dbUser = null;
            if (GetUserInfo(FriendId, ref dbUser, false) == false)
                return false;

            if (dbUser.Friend.RemoveBlockMeFriend(UserId) == false)
                return false;

            SaveUserInfo(dbUser);
            return true;
        }

        /// <summary>
        /// For each friend, the friend's own open request is added under eRequestType.Friend, keyed
        /// by UniqueKey. It is skipped if already listed or if its key is in dbUser's
        /// EndFriendRequestKeys. RequestItems must not be null. The limit is checked only after a
        /// friend who has a request, and the loop stops once the count reaches
        /// REQUEST_FRIEND_LIMIT_COUNT.
        /// </summary>
        public static void GetSearchFriendRequest(RsDBUser dbUser, ref Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>> RequestItems)
        {
            foreach (var friendID in dbUser.Friend.FriendIDList)
            {
                RsDBUser friendUser = null;
                if (GetUserInfo(friendID, ref friendUser, false) == false)
                    continue;

                RsDBRequestItem FriendRequest = friendUser.Request.FindMyRequestItem();
                if (FriendRequest != null)
                {
                    if (RequestItems.ContainsKey(eRequestType.Friend) == false)
                        RequestItems.Add(eRequestType.Friend, new Dictionary<long, RsDBRequestItem>());

                    if (RequestItems[eRequestType.Friend].ContainsKey(FriendRequest.UniqueKey) == false &&
                        dbUser.Request.EndFriendRequestKeys.ContainsKey(FriendRequest.UniqueKey) == false)
                    {
                        // RequestType is overwritten on the item taken from the friend's record,
                        // so the caller sees it as a Friend request.
                        FriendRequest.RequestType = eRequestType.Friend;
                        RequestItems[eRequestType.Friend].Add(FriendRequest.UniqueKey, FriendRequest);
                    }

                    if (RequestItems[eRequestType.Friend].Count >= RsServerConstants.Get.REQUEST_FRIEND_LIMIT_COUNT)
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the first friend request that dbUser has neither listed nor ended, or null.
        /// dbUser.Request.RequestItems must already hold an eRequestType.Friend entry, otherwise
        /// the indexer throws.
        /// </summary>
        public static RsDBRequestItem GetSearchFriendRequest( RsDBUser dbUser)
        {
            foreach (var friendID in dbUser.Friend.FriendIDList)
            {
                RsDBUser friendUser = null;
                if (GetUserInfo(friendID, ref friendUser, false) == false)
                    continue;

                RsDBRequestItem FriendRequest = friendUser.Request.FindMyRequestItem();
                if (FriendRequest != null)
                {
                    if (dbUser.Request.RequestItems[eRequestType.Friend].ContainsKey(FriendRequest.UniqueKey) == false &&
                    dbUser.Request.EndFriendRequestKeys.ContainsKey(FriendRequest.UniqueKey) == false)
                    {
                        FriendRequest.RequestType = eRequestType.Friend;
                        return FriendRequest;
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// True only when UserId's record holds a request of type Me with that key whose state is
        /// anything other than AlreadyDone.
        /// </summary>
        public static bool FindFriendRequest(string UserId, long FriendRequestUniqueKey)
        {
            RsDBUser dbUser = null;
            if (GetUserInfo(UserId, ref dbUser, false) == false)
                return false;

            RsDBRequestItem FriendRequest = dbUser.Request.FindRequest(eRequestType.Me, FriendRequestUniqueKey);
            if( FriendRequest != null && FriendRequest.RequestState != eOtherRequestState.AlreadyDone)
                return true;
            return false;            
        }

        /// <summary>
        /// DBUserData 갱신 안함.
        /// </summary>
        /// <param name="dbUser"></param>
        /// <param name="FriendRequestItem"></param>
        /// <returns></returns>
        public static bool FriendRequestAccept(RsDBUser dbUser, RsDBRequestItem FriendRequestItem)
        {
            if (FriendRequestItem == null)
                return false;

            RsDBUser friendUser = null;
            if (GetUserInfo(FriendRequestItem.UserId, ref friendUser, false) == false)
                return false;

            // The requester, FriendRequestItem.UserId, is the user whose request gets accepted and
            // who receives the reward. The reward is posted and the requester saved whatever
            // MyRequestAccept returns; that result only becomes the return value.
            bool retResult = friendUser.Request.MyRequestAccept(FriendRequestItem.UniqueKey);

            //보상 지급하기      
            if (friendUser.Inventory.IsUniqueItem(FriendRequestItem.ItemId) == true)
            {
                for (int i = 0; i < FriendRequestItem.ItemCount; ++i)
                {
                    var uniqItem = new RsDBUniqItem(RsKeyGenerator.Instance.NewKey(friendUser.Profile.UserID, "RequestReward"), FriendRequestItem.ItemId, 0, 0);
					friendUser.PostBox.AddPost(Ref_MailBox.Mailbox_Request, uniqItem);
                }
            }
            else
            {
                var stackItem = new RsDBItem(FriendRequestItem.ItemId, FriendRequestItem.ItemCount);
				friendUser.PostBox.AddPost(Ref_MailBox.Mailbox_Request, stackItem, FriendRequestItem.ItemCount);
            }
            
            SaveUserInfo(friendUser);

            return retResult;
        }

        /// <summary>
        /// string.Contains is an ordinal, case-sensitive substring test. "bo" matches "Robot" but
        /// not "BOB", and an empty search string matches every other user. Users blocked in either
        /// direction are left out, and nothing is returned while dbUser's FriendIDList is null.
        /// </summary>
        public static List<RsFriendInfo> GetSearchFriendProfiles(RsDBUser dbUser, string SearchFriendNickName)
        {
            List<RsFriendInfo> profiles = new List<RsFriendInfo>();
            foreach (var iter in RsGlobalLocalDBMgr.Get.UserDB.Datas)
            {
                if (dbUser.Profile.UserID == iter.Value.Profile.UserID)
                    continue;

                if (iter.Value.Profile.NickName.Contains(SearchFriendNickName))
                {
                    if (dbUser.Friend.FriendIDList != null)
                    {
                        if (dbUser.Friend.IsBlockFriend(iter.Value.Profile.UserID))
                            continue;
                        if (dbUser.Friend.IsBlockMeFriend(iter.Value.Profile.UserID))
                            continue;

                        profiles.Add(new RsFriendInfo(dbUser, iter.Value, false, false));
                    }
                }
            }
            return profiles;
        }

        /// <summary>
        /// Like the search above, but with an exact NickName match. The first unblocked match ends
        /// the scan, and null is returned when none is found.
        /// </summary>
        public static RsFriendInfo GetFriendProfile(RsDBUser dbUser, string UserName)
        {
            RsFriendInfo retInfo = null;

            foreach (var iter in RsGlobalLocalDBMgr.Get.UserDB.Datas)
            {
                if (dbUser.Profile.UserID == iter.Value.Profile.UserID)
                    continue;

                if (iter.Value.Profile.NickName.Equals(UserName))
                {
                    if (dbUser.Friend.FriendIDList != null)
                    {
                        if (dbUser.Friend.IsBlockFriend(iter.Value.Profile.UserID))
                            continue;
                        if (dbUser.Friend.IsBlockMeFriend(iter.Value.Profile.UserID))
                            continue;

                        retInfo = new RsFriendInfo(dbUser, iter.Value, false, false);
                        break;
                    }
                }
            }
            return retInfo;
        }

        public static void FindUserArticles(RsDBUser dbUser, ref List<RsDBGameFeedArticle> ArticleList)
        {
            foreach (var iter in RsGlobalLocalDBMgr.Get.UserDB.Datas)
            {
                if (dbUser.Profile.UserID == iter.Value.Profile.UserID)
                    continue;
            }
        }

        /// <summary>
        /// Sums GetMarketItemCount(ItemId) over every user except UserId, so the caller's own
        /// listings are not counted.
        /// </summary>
        public static int GetSignMarketItemCount( string UserId, int ItemId)
        {
            int totalCount = 0;
            foreach (var iter in RsGlobalLocalDBMgr.Get.UserDB.Datas)
            {
                if (UserId == iter.Value.Profile.UserID)
                    continue;

                totalCount += iter.Value.Market.GetMarketItemCount(ItemId);
            }
            return totalCount;
        }

        /// <summary>
        /// Gathers every listing of ItemId from users other than UserId. Each listing's UniqueKey
        /// is mapped to the seller's profile. A duplicate key returns false, and entries added
        /// before it stay in the output dictionaries, as do any the caller passed in.
        /// </summary>
        public static bool SearchSignMarketItem(string UserId, int ItemId, ref Dictionary<long, RsDBMarketItem> MarketItems, ref Dictionary<long, RsDBProfile> MarketItemUserProfiles)
        {
            if( MarketItemUserProfiles == null)
                MarketItemUserProfiles = new Dictionary<long, RsDBProfile>();
            if (MarketItems == null)
                MarketItems = new Dictionary<long, RsDBMarketItem>();



            List<RsDBMarketItem> marketItems = new List<RsDBMarketItem>();
            
            foreach (var iter in RsGlobalLocalDBMgr.Get.UserDB.Datas)
            {
                if (UserId == iter.Value.Profile.UserID)
                    continue;

                var itemList = iter.Value.Market.GetMarketItems(ItemId);
                foreach ( var item in itemList)
                {
                    if( MarketItemUserProfiles.ContainsKey(item.UniqueKey) == false)
                    {
                        MarketItemUserProfiles.Add(item.UniqueKey, iter.Value.Profile);
                    }
                    else 
                    {
                        //유니크키가 중복되는 오류.
                        return false;
                    }
                    marketItems.Add(item);
                }
            }

            // Ascending by RewardUnitValue, then ItemCount, then SignUpTime. For example (10, 5),
            // (10, 2), (8, 9) sorts to (8, 9), (10, 2), (10, 5).
            marketItems.Sort((RsDBMarketItem left, RsDBMarketItem right) =>
            {
                int compareValue = left.RewardUnitValue.CompareTo(right.RewardUnitValue);
                if (compareValue == 0)
                    compareValue = left.ItemCount.CompareTo(right.ItemCount);
                if (compareValue == 0)
                    compareValue = left.SignUpTime.CompareTo(right.SignUpTime);

                return compareValue;
            });

            // Listings are inserted in sorted order. A key the caller already had in MarketItems
            // also counts as a duplicate and returns false.
            foreach (var item in marketItems)
            {
                if (MarketItems.ContainsKey(item.UniqueKey) == false)
                {
                    MarketItems.Add(item.UniqueKey, item);
                }
                else
                {
                    //유니크키가 중복되는 오류.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds LevelUpRewardValue to free cash only when dbUser and Res.LevelUpInfo are set and
        /// the value is positive. Res itself must not be null. The ref parameter is never
        /// reassigned.
        /// </summary>
        public static void GetLevelUpResultReward(ref RsDBUser dbUser , Res_Base Res)
        {
            if(dbUser != null && Res.LevelUpInfo!=null)
            {
                if( Res.LevelUpInfo.LevelUpRewardValue > 0 )
                {
                    dbUser.Profile.AddCashfree(Res.LevelUpInfo.LevelUpRewardValue);
                }
            }
        }

        /// <summary>
        /// Refreshes derived data, clears the record's modified markers and stores the record under
        /// userid, which may differ from dbUser.Profile.UserID.
        /// </summary>
        public static void SetUserInfo(string userid, RsDBUser dbUser, bool IsMyUserData = true)
        {
            dbUser.UpdateUserInfo(eRsDBUpdate.All, IsMyUserData);
            dbUser.ClearModifiedInfo();
            RsGlobalLocalDBMgr.Get.UserDB.SetData(userid, dbUser);
        }
               


        /// <summary>
        /// Stores the record under dbUser.Profile.UserID. UpdateUserInfo is always called with true
        /// here. It returns the same instance it was given.
        /// </summary>
        public static RsDBUser SaveUserInfo(RsDBUser dbUser, bool IsMyUserData = true, params Func<RsDBUser, object>[] memberExpressions)
        {
            dbUser.UpdateUserInfo(eRsDBUpdate.All, true);
            dbUser.ClearModifiedInfo();

            RsGlobalLocalDBMgr.Get.UserDB.SetData(dbUser.Profile.UserID, dbUser);

            return dbUser;
        }

        public static RES_CHEAT_COMMAND.Command CheatCommand(string userID, RsDBUser dbUser, string cheatMessage, bool ignoreMaxCheck, ref Dictionary<int, List<RsDBFieldObject>> zoneOpenDic, ref Dictionary<int, RsDBQuestInfo> ChangeQuestDict, ResLevelUpInfo levelUpInfo)
        {
            RES_CHEAT_COMMAND.Command retCommand = RES_CHEAT_COMMAND.Command.None;
            // Commands are dot-separated, and RemoveEmptyEntries makes "gold..500" the same as
            // "gold.500". The number of parts chooses the group: one word, word plus integer, or
            // word plus two values. Any unknown form gives Command.None.
            string[] parsing = cheatMessage.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (parsing.Length < 1)
                return RES_CHEAT_COMMAND.Command.None;
            if (parsing.Length == 1)
            {
                switch (parsing[0])
                {
                    case "zoneopenall":
                        {
                            // Example: a field whose table lists zones 1, 2 and 3, where only zone
                            // 1 exists. Zones 2 and 3 are created with new keys, and each gets
                            // preset objects. zoneOpenDic then maps 2 and 3 to those object lists,
                            // and zones that already exist are left unchanged.
                            zoneOpenDic = new Dictionary<int, List<RsDBFieldObject>>();
                            //일단 모든 구역을 다 해금시킴.
                            IDictionaryEnumerator iter = dbUser.Home.FieldDic.GetEnumerator();
                            while (iter.MoveNext())
                            {
                                RsDBField dbField = iter.Value as RsDBField;
                                if (dbField != null)
                                {
                                    //여기서 열려야 하는 구역 정보를 가져 옴.
                                    var dbcZoneList = RsNetGameData.Get.GetZoneList(dbField.Field_ID);
                                    var dbcZoneList_Values = dbcZoneList.Values.ToList<DBC_ZoneList>();
                                    foreach (var subIter in dbcZoneList_Values)
                                    {
                                        RsDBZone dbZone = dbField.GetZone(subIter.ZoneId);
                                        //일단 정보가 없으면 생성해줌.
                                        if (dbZone == null)
                                        {
                                            dbZone = new RsDBZone();
                                            dbZone.Zone_UniqueKey = RsKeyGenerator.Instance.NewKey(userID, string.Format("Create Zone[FieldId={0},ZoneID={1}]", dbField.Field_ID, subIter.ZoneId));
                                            dbZone.Zone_ID = subIter.ZoneId;
                                            dbZone.Field_ID = dbField.Field_ID;
                                            dbZone.regData = RsTimeSystem.UtcNow;

                                            dbField.ZoneDic[dbZone.Zone_ID] = dbZone;

                                            List<RsDBFieldObject> presetFieldObjects = dbField.MakePresetFieldObjects(userID, dbZone.Zone_ID, dbUser, dbUser.Profile.StarTreeID);
                                            zoneOpenDic[dbZone.Zone_ID] = presetFieldObjects;
                                        }
                                    }
                                }
                            }

                            return RES_CHEAT_COMMAND.Command.ZoneOpen;
                        }
                    case "invenslot":
                        {
                            //제일 큰 값으로 DataID를 설정합니다.
                            var result = DBC_InventoryExpandData.GetAll();
                            if (result.Count > 0)
                            {
                                // The negated compare sorts by MaxCnt from largest to smallest, so
                                // index 0 is the expansion row with the highest capacity.
                                result.Sort((DBC_InventoryExpandData left, DBC_InventoryExpandData right) => { return (-left.MaxCnt.CompareTo(right.MaxCnt)); });
                                dbUser.Inventory.InventorySlotExpandID = result[0].InvenId;
                            }


                            var result2 = DBC_DressroomExpandData.GetAll();
                            if (result2.Count > 0)
                            {
                                result2.Sort((DBC_DressroomExpandData left, DBC_DressroomExpandData right) => { return (-left.MaxCnt.CompareTo(right.MaxCnt)); });
                                dbUser.Inventory.DressRoomExpandDataID = result2[0].DressroomId;
                            }
                            
                            return RES_CHEAT_COMMAND.Command.AddInventorySlotCount;
                        }
                    case "questclear":
                        {
                            dbUser.Quest.QuestRemoveAll();
                            // Removes all quests but reports QuestAdd, the same code that the
                            // "quest" command returns.
                            return RES_CHEAT_COMMAND.Command.QuestAdd;
                        }
                }
            }

            if (parsing.Length == 2)
            {
                Int32 value;
                // The second part must parse as an Int32, so "gold.abc" returns None before the
                // switch is reached.
                if (Int32.TryParse(parsing[1], out value) == false)
                    return RES_CHEAT_COMMAND.Command.None;

                switch (parsing[0])
                {
                    case "gold":
                        dbUser.Profile.AddGold(value);
                        return RES_CHEAT_COMMAND.Command.GetGold;
                    case "cash_f":
                        dbUser.Profile.AddCashfree(value);
                        return RES_CHEAT_COMMAND.Command.GetCash_free;
                    case "heart":
                        dbUser.Profile.AddHeart(value);
                        return RES_CHEAT_COMMAND.Command.GetHeart;
                    case "ulv":
                        // Sets the level, rescans for newly available quests, and then reports
                        // quest changes for the level-up step through ChangeQuestDict.
                        dbUser.LevelInfo.SetUserLevelWithExp(value);
                        dbUser.Quest.FindEnableQuest(dbUser);
                        dbUser.Quest.CheckQuest(out ChangeQuestDict, dbUser, Ref_StepType.LEVELUP);
                        return RES_CHEAT_COMMAND.Command.SetUserLevel;
                    case "uexp":
                        dbUser.LevelInfo.AddUserExp(value, ref dbUser.Home, levelUpInfo );                        
                        dbUser.Quest.CheckQuest(out ChangeQuestDict, dbUser, Ref_StepType.LEVELUP);
                        return RES_CHEAT_COMMAND.Command.AddUserExp;
                    // Every shown item of type MONEYITEM gets value units. uitem, pitem, fitem,
                    // citem and eitem below use the same IsShow filter with other type tests.
                    // uitem and pitem report the same GetAllMaterialItems code as this one.
                    case "mitem":
                        {
                            List<DBC_ItemData> DBC_ItemDataList = new List<DBC_ItemData>();

                            // IsShow가 False인 아이템은 추가하면 안됨.
                            foreach( var item in DBC_ItemData.GetAll())
                            {
                                if( item.IsShow)
                                    DBC_ItemDataList.Add( item );
                            }

                            foreach (var iter in DBC_ItemDataList)
                            {
                                if (iter.ItemType == Ref_ItemType.MONEYITEM)
                                {
                                    dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "CheatAddItem", (int)iter.ItemId, (int)value, ignoreMaxCheck, ref dbUser, null, 0, 0);
                                }
                            }
                            return RES_CHEAT_COMMAND.Command.GetAllMaterialItems;
                        }
                    case "uitem":
                        {
                            List<DBC_ItemData> DBC_ItemDataList = new List<DBC_ItemData>();
                            // IsShow가 False인 아이템은 추가하면 안됨.
                            foreach (var item in DBC_ItemData.GetAll())
                            {
                                if (item.IsShow)
                                    DBC_ItemDataList.Add(item);
                            }

                            foreach (var iter in DBC_ItemDataList)
                            {
                                if ((Ref_ItemType)iter.ItemType == Ref_ItemType.USEITEM)
                                {
                                    dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "CheatAddItem", (int)iter.ItemId, (int)value, ignoreMaxCheck, ref dbUser, null, 0, 0);
                                }
                            }
                            return RES_CHEAT_COMMAND.Command.GetAllMaterialItems;
                        }
                    case "pitem":
                        {
                            List<DBC_ItemData> DBC_ItemDataList = new List<DBC_ItemData>();
                            // IsShow가 False인 아이템은 추가하면 안됨.
                            foreach (var item in DBC_ItemData.GetAll())
                            {
                                if (item.IsShow)
                                    DBC_ItemDataList.Add(item);
                            }

                            foreach (var iter in DBC_ItemDataList)
                            {
                                if ((Ref_ItemType)iter.ItemType == Ref_ItemType.PLACEITEM && (Type_ItemPlaceType)iter.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                                {
                                    dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "CheatAddItem", (int)iter.ItemId, (int)value, ignoreMaxCheck, ref dbUser, null, 0, 0);
                                }
                            }
                            return RES_CHEAT_COMMAND.Command.GetAllMaterialItems;
                        }
                    case "fitem":
                        {
                            List<DBC_ItemData> DBC_ItemDataList = new List<DBC_ItemData>();
                            // IsShow가 False인 아이템은 추가하면 안됨.
                            foreach (var item in DBC_ItemData.GetAll())
                            {
                                if (item.IsShow)
                                    DBC_ItemDataList.Add(item);
                            }

                            foreach (var iter in DBC_ItemDataList)
                            {
                                if (iter.ItemType == Ref_ItemType.PLACEITEM)
                                {
                                    if ((Type_ItemPlaceType)iter.PlaceType == Type_ItemPlaceType.FURNITURETYPE || (Type_ItemPlaceType)iter.PlaceType == Type_ItemPlaceType.SKINTYPE)
                                    {
                                        dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "CheatAddItem", (int)iter.ItemId, (int)value, ignoreMaxCheck, ref dbUser, null, 0, 0);
                                    }
                                }
                            }
                            return RES_CHEAT_COMMAND.Command.GetAllFurnitureItems;
                        }
                    case "citem":
                        {
                            List<DBC_ItemData> DBC_ItemDataList = new List<DBC_ItemData>();
                            // IsShow가 False인 아이템은 추가하면 안됨.
                            foreach (var item in DBC_ItemData.GetAll())
                            {
                                if (item.IsShow)
                                    DBC_ItemDataList.Add(item);
                            }

                            foreach (var iter in DBC_ItemDataList)
                            {
                                if (iter.ItemType == Ref_ItemType.CLOTHITEM)
                                {
                                    dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "CheatAddItem", (int)iter.ItemId, (int)value, ignoreMaxCheck, ref dbUser, null, 0, 0);
                                }
                            }
                            return RES_CHEAT_COMMAND.Command.GetAllClothItems;
                        }
                    case "eitem":
                        {
                            List<DBC_ItemData> DBC_ItemDataList = new List<DBC_ItemData>();
                            // IsShow가 False인 아이템은 추가하면 안됨.
                            foreach (var item in DBC_ItemData.GetAll())
                            {
                                if (item.IsShow)
                                    DBC_ItemDataList.Add(item);
                            }

                            foreach (var iter in DBC_ItemDataList)
                            {
                                if (iter.ItemType == Ref_ItemType.PLACEITEM)
                                {
                                    if ((Type_ItemPlaceType)iter.PlaceType == Type_ItemPlaceType.FURNITURETYPE || (Type_ItemPlaceType)iter.PlaceType == Type_ItemPlaceType.SKINTYPE)
                                    {
                                        // Same filter as fitem, furniture or skin placement items,
                                        // narrowed to those marked Eatable.
                                        if (iter.Eatable)
                                        {
                                            dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "CheatAddItem", (int)iter.ItemId, (int)value, ignoreMaxCheck, ref dbUser, null, 0, 0);
                                        }
                                    }
                                }
                            }
                            return RES_CHEAT_COMMAND.Command.GetAllEatableItems;
                        }

                    case "dayofweek":
                        dbUser.ShopNpc.CheatDayofWeek = (int)value;
                        return RES_CHEAT_COMMAND.Command.SetShopNpcDayofWeek;

                    case "quest":
                        {
                            dbUser.Quest.QuestAdd(value, dbUser);
                            return RES_CHEAT_COMMAND.Command.QuestAdd;
                        }
                }
            }

            if (parsing.Length == 3)
            {
                char[] splitChar = { ',' };
                switch (parsing[0])
                {
                    case "item":
                        {
                            // Example: "item.1001,1002.5" gives IDs [1001, 1002] and counts ["5"].
                            // Item 1001 gets 5 and item 1002 gets the default 1. A count that
                            // fails to parse becomes 0, because TryParse writes 0 on failure. An
                            // ID that fails to parse stops the loop with None, but items already
                            // added remain.
                            string[] subParsing_ItemID = parsing[1].Split(splitChar, System.StringSplitOptions.RemoveEmptyEntries);
                            string[] subParsing_ItemCount = parsing[2].Split(splitChar, System.StringSplitOptions.RemoveEmptyEntries);

                            if (subParsing_ItemID.Length < 1)
                                return RES_CHEAT_COMMAND.Command.None;

                            for (int i = 0; i < subParsing_ItemID.Length; ++i)
                            {
                                Int32 value;
                                if (Int32.TryParse(subParsing_ItemID[i], out value) == false)
                                    return RES_CHEAT_COMMAND.Command.None;
                                Int32 value_Item;
                                value_Item = 1;
                                if (subParsing_ItemCount.Length > i)
                                    Int32.TryParse(subParsing_ItemCount[i], out value_Item);
                                dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "Cheat", (int)value, (int)value_Item, ignoreMaxCheck, ref dbUser, null, 0, 0);
                            }

                            return RES_CHEAT_COMMAND.Command.GetItem;
                        }
                    case "ulv":
                        {
                            Int32 target_ul;
                            if (Int32.TryParse(parsing[1], out target_ul) == false)
                                return RES_CHEAT_COMMAND.Command.None;

                            Int32 target_exp;
                            if (Int32.TryParse(parsing[2], out target_exp) == false)
                                return RES_CHEAT_COMMAND.Command.None;

                            dbUser.LevelInfo.UserLevel = target_ul;

                            // Experience is set from the next level's row. Example: "ulv.10.50"
                            // with level 11 needing 1000 gives 950. "ulv.10.-10" gives 1010, which
                            // is clamped to 999 so the level stays 10. With no row for the next
                            // level, experience becomes 0.
                            var dbc = DBC_LevelTable.GetData(target_ul + 1);
                            if (dbc != null)
                            {
                                dbUser.LevelInfo.UserExp = dbc.UserExp - target_exp;
                                if (dbUser.LevelInfo.UserExp >= dbc.UserExp)
                                    dbUser.LevelInfo.UserExp = dbc.UserExp - 1;
                            }
                            else
                            {
                                dbUser.LevelInfo.UserExp = 0;
                            }
                            return RES_CHEAT_COMMAND.Command.SetUserLevel;
                        }
                }
            }

            return retCommand;
        }

        /// <summary>
        /// Charges the expansion row's price. It returns false without charging when either
        /// argument is null.
        /// </summary>
        public static bool InventoryExpandPayment( RsDBUser dbUser, DBC_InventoryExpandData expandData)
        {
            if (expandData == null || dbUser == null) { return false; }
            return RsNetFunction.Payment(dbUser, expandData.BuyPriceType, expandData.BuyPriceValue);
        }

        #region 가격확인하여 구매 함수 모음.
        /// <summary>
        /// A price of zero or less is free and returns true without touching the profile. Otherwise
        /// the method returns what the matching Sub call on the profile returns, and any unhandled
        /// price type returns false.
        /// </summary>
        public static bool Payment(RsDBUser dbUser, Ref_PriceType priceType, int priceValue)
        {
            if (priceValue <= 0)
                return true;

            //지불...
            switch (priceType)
            {
                case Ref_PriceType.GOLD:
                    return dbUser.Profile.SubGold(priceValue);
                case Ref_PriceType.CASH:
                    return dbUser.Profile.SubCashfree(priceValue);
                case Ref_PriceType.HEART:
                    return dbUser.Profile.SubHeart(priceValue);
            }
            return false;
        }
        #endregion

        #region 돈 확인하여 돈 주는 함수 모음.

        /// <summary>
        /// The crediting twin of Payment. A null profile returns false, a non-positive amount
        /// returns true with nothing added, and an unhandled type returns false.
        /// </summary>
        public static bool AddMoney(RsDBProfile dbProfile, Ref_PriceType priceType, int priceValue)
        {
            if (dbProfile == null)
                return false;

            if (priceValue <= 0)
                return true;

            //번돈....
            switch (priceType)
            {
                case Ref_PriceType.GOLD:
                    dbProfile.AddGold(priceValue);
                    return true;
                case Ref_PriceType.CASH:
                    dbProfile.AddCashfree(priceValue);
                    return true;
                case Ref_PriceType.HEART:
                    dbProfile.AddHeart(priceValue);
                    return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// The post is applied according to its kind and removed from PostDict only if that
        /// succeeded. An ITEM post with neither item set, or a kind not handled here, stays in the
        /// mailbox and returns false. For stackable ITEM and for EXP posts, sendData must be
        /// non-null because its LevelUpInfo is passed on.
        /// </summary>
        public static bool ReceivePost(RsDBUser dbUser, long Post_UniqueKey, ref RES_POSTBOX_RECEIVE sendData)
        {
            RsDBPost dbPost = null;
            dbUser.PostBox.PostDict.TryGetValue(Post_UniqueKey, out dbPost);
            if (dbPost == null)
                return false;

            bool success = false;

            switch (dbPost.Post_ValueKind)
            {
                case Ref_RewardType.GOLD:
                    success = AddMoney(dbUser.Profile, Ref_PriceType.GOLD, dbPost.Post_SubValue);
                    break;
                case Ref_RewardType.CASH:
                    success = AddMoney(dbUser.Profile, Ref_PriceType.CASH, dbPost.Post_SubValue);
                    break;
                case Ref_RewardType.HEART:
                    success = AddMoney(dbUser.Profile, Ref_PriceType.HEART, dbPost.Post_SubValue);
                    break;
                case Ref_RewardType.ITEM:
                    if (dbPost.m_UniqItem != null)
                    {
                        dbUser.Inventory.AddUniqItem(dbPost.m_UniqItem);
                        success = true;
                    }
                    else if (dbPost.m_Stackitem != null)
                    {
                        dbUser.Inventory.AddItem(dbPost.m_Stackitem, ref dbUser, sendData.LevelUpInfo);
                        success = true;
                    }
                    break;
                case Ref_RewardType.EXP:
                    dbUser.LevelInfo.AddUserExp(dbPost.Post_SubValue, ref dbUser.Home, sendData.LevelUpInfo);
                    // Experience can raise the level, so quests are rechecked for the level-up
                    // step. Changes are written straight into sendData.ChangeQuestDict.
                    dbUser.Quest.CheckQuest(out sendData.ChangeQuestDict, dbUser, Ref_StepType.LEVELUP);
                    success = true;
                    break;
            }
            if (success)
            {
                dbUser.PostBox.PostDict.Remove(Post_UniqueKey);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the local user's affinity level with the NPC from RsGlobalUserMgr, not from any
        /// RsDBUser argument. A bound of 0 means that side is open. Examples: min 0 and max 0
        /// always pass; min 0 and max 5 pass at level 3; min 4 and max 0 fail at level 3; min 2 and
        /// max 5 fail at level 6.
        /// </summary>
        public static bool IsRangeNpcGF(int NpcId, int NpcGFMinLv, int NpcGFMaxLv)
        {
            int level = RsGlobalUserMgr.Get.MyData.GFInfo.GetGFLevelByNPCId(NpcId);
            bool Retval = false;

            if (0 == NpcGFMinLv && 0 == NpcGFMaxLv)
            {
                Retval = true;
            }
            else
            {
                if (0 == NpcGFMinLv)
                {
                    if (level <= NpcGFMaxLv)
                        Retval = true;
                }
                else if (0 == NpcGFMaxLv)
                {
                    if (level >= NpcGFMinLv)
                        Retval = true;
                }
                else
                {
                    if (level >= NpcGFMinLv && level <= NpcGFMaxLv)
                        Retval = true;
                }
            }
            
            return Retval;
        }

        /// <summary>
        /// openDataIDs[i] pairs with openValues[i], and the shorter array decides how many pairs
        /// are checked. An ID with no DBC_OpenData row is skipped and counts as met. Every checked
        /// condition must hold, so empty arrays give true. WORLDLEVEL, WORLDLEVELALL, QUESTCLEAR
        /// and any unlisted type always fail. Example: a USERLEVEL row with value 10 fails for a
        /// level 9 user.
        /// </summary>
        public static bool IsCheckOpenCondition(RsDBUser dbUser, int[] openDataIDs, int[] openValues)
        {
            int value = 0;
            for (int i = 0; i < openDataIDs.Length; ++i)
            {
                if (i >= openValues.Length)
                    break;
                value = openValues[i];
                var dbcOpenData = DBC_OpenData.GetData(openDataIDs[i]);
                if (dbcOpenData != null)
                {
                    switch (dbcOpenData.OpenType)
                    {
                        // 유저레벨
                        case Ref_OpenType.USERLEVEL:
                            {
                                if (dbUser.LevelInfo.UserLevel < value)
                                {
                                    return false;
                                }
                            }
                            break;
                        // 보유방 수
                        case Ref_OpenType.HAVEROOM:
                            {
                                // The number of rooms owned is taken as the number of entries in
                                // Home.FieldDic.
                                if (dbUser.Home.FieldDic.Count < value)
                                {
                                    return false;
                                }
                            }
                            break;
                        // 월드 레벨
                        case Ref_OpenType.WORLDLEVEL:
                            {
                                return false;
                            }
                        case Ref_OpenType.WORLDLEVELALL:
                            {
                                return false;
                            }
                        // 가구보유등급
                        case Ref_OpenType.HAVEITEMGRADE:
                            {
                                if (dbUser.Home.IsCheckPlacementObject((int)dbcOpenData.ItemGroupId, value) == false)
                                {
                                    return false;
                                }
                            }
                            break;
                        // 특정 아이템 획득
                        case Ref_OpenType.HAVEITEM:
                            {
                                if (dbUser.GetItemCurrentCount((int)dbcOpenData.ItemId, false) < value)
                                {
                                    return false;
                                }
                            }
                            break;
                        // 구역 해금
                        case Ref_OpenType.ZONEOPEN:
                            {
                                if (dbUser.Home.IsCheckZoneOpen(dbcOpenData.ZoneId) == false)
                                {
                                    return false;
                                }
                            }
                            break;
                        // 퀘스트 클리어
                        case Ref_OpenType.QUESTCLEAR:
                            {
                                return false;
                            }
                        case Ref_OpenType.TOTALDECO:
                            {
                                if (dbUser.Profile.PlusDecoPoint < value)
                                {
                                    return false;
                                }
                            }
                            break;

                        default:
                            {
                                return false;
                            }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Let n be makeCount, P CraftPriceValue, M MultiValue, C CRAFTING_PRICE_MULTIVALUE_COUNT
        /// and R CRAFTING_PRICE_MULTIVALUE_RATE. Below MultiStart the price is n * P. Below C it is
        /// n * (P + M * (n-1)^2 / (C-1)^2). From C upward it is n * (M + P) + n * M * (n-C)^2 /
        /// ((C-1)^2 * R). The result is rounded up, and a null row logs an error and gives 0.
        /// </summary>
        public static int GetCraftingPrice(DBC_CraftingData dbcCraftingData, int makeCount = 1)
        {
            if (dbcCraftingData == null)
            {
                RsDebug.LogError("RsNetFunction.GetCraftingPrice() DBC_CraftingData is Null!");
                return 0;
            }

            if( makeCount < dbcCraftingData.MultiStart )
            {
                return (makeCount * dbcCraftingData.CraftPriceValue);
            }

            int multiValue = dbcCraftingData.MultiValue; //최대 증감되는 개수
            double increaseValue = 0.0;			//증감량
						
			// Example with P 100, M 50, C 11, R 2 and MultiStart 1. For n = 6, the increase is 50
			// - 0.5 * 25 = 37.5, giving 6 * 150 - 6 * 37.5 = 675. For n = 11 the increase is 0,
			// giving 1650. For n = 13 it is -(0.5 * 4) / 2 = -1, giving 1950 + 13 = 1963. Both
			// formulas give 0 at n = C, so the price curve has no jump there.
			if( makeCount <  RsServerConstants.Get.CRAFTING_PRICE_MULTIVALUE_COUNT)
			{
				increaseValue = multiValue - ( (double)multiValue / Math.Pow((double)RsServerConstants.Get.CRAFTING_PRICE_MULTIVALUE_COUNT - 1, 2)) * Math.Pow((double)makeCount - 1, 2);
			}
			else
			{
				increaseValue = 0.0 - (((double)multiValue / Math.Pow((double)RsServerConstants.Get.CRAFTING_PRICE_MULTIVALUE_COUNT - 1, 2)) * Math.Pow((double)makeCount - (double)RsServerConstants.Get.CRAFTING_PRICE_MULTIVALUE_COUNT, 2)) / (double)RsServerConstants.Get.CRAFTING_PRICE_MULTIVALUE_RATE;
			}

            double ret = makeCount * ((double)multiValue + dbcCraftingData.CraftPriceValue) - makeCount * increaseValue;
            return (int)Math.Ceiling( ret );
        }

        // 배열의 원소중 최대/최소를 찾는다.
        public static bool FindMinMax(int[] values, ref int min, ref int max)
        {
            // A null or empty array returns false and leaves min and max unchanged. Otherwise one
            // pass keeps the smallest and largest values; for example {3, -2, 7} gives min -2 and
            // max 7 and returns true. The long overload below works the same way.
            if (values == null || values.Length <= 0)
            {
                return false;
            }

            bool foundMin = false;
            bool foundMax = false;
            min = Int32.MaxValue;
            max = Int32.MinValue;

            for (int i = 0; i < values.Length; ++i)
            {
                if (min > values[i])
                {
                    min = values[i];
                    foundMin = true;
                }

                if (max < values[i])
                {
                    max = values[i];
                    foundMax = true;
                }
            }

            return (foundMin && foundMax);
        }

        public static bool FindMinMax(long[] values, ref long min, ref long max)
        {
            if (values == null || values.Length <= 0)
            {
                return false;
            }

            bool foundMin = false;
            bool foundMax = false;
            min = long.MaxValue;
            max = long.MinValue;

            for (int i = 0; i < values.Length; ++i)
            {
                if (min > values[i])
                {
                    min = values[i];
                    foundMin = true;
                }

                if (max < values[i])
                {
                    max = values[i];
                    foundMax = true;
                }
            }

            return (foundMin && foundMax);
        }

        /// <summary>
        /// Returns the index chosen by weight, or -1 when the draw lands beyond the sum of the
        /// weights. This happens when the rates add up to less than maxRate; for example [20, 30]
        /// with maxRate 100 and a draw of 70 gives -1, so the remainder acts as "no pick". With
        /// normalize false and a sum above maxRate, weight past maxRate can never be drawn.
        /// </summary>
        public static int SelectChance(int[] rateArray, int maxRate, bool normalize = true)
        {
            // 확률 합 구하기
            int rateSum = 0;
            for (int i = 0; i < rateArray.Length; ++i)
            {
                rateSum += rateArray[i];
            }

            // 확률 합이 maxRate보다 높을 경우 maxRate로 정규화해 줌
            int[] normalizedRateArray = rateArray;
            if (rateSum > maxRate && normalize == true)
            {
                normalizedRateArray = new int[rateArray.Length];
                int totalRate = rateSum;
                rateSum = maxRate;

                // Example: [30, 30, 50] with maxRate 100 has a total of 110. Integer division
                // gives 27, 27 and 45, which sum to 99. The remaining 1 goes to index 0, giving
                // [28, 27, 45], which adds up to exactly 100.
                for (int i = 0; i < rateArray.Length; ++i)
                {
                    // Integer scaling by maxRate/totalRate. Whatever remains of maxRate after
                    // subtracting the scaled entries is added to index 0.
                    normalizedRateArray[i] = rateArray[i] * maxRate / totalRate;
                    rateSum -= normalizedRateArray[i];
                }

                if (rateSum > 0)
                {
                    normalizedRateArray[0] += rateSum;
                }
            }

            // 랜덤 번호 뽑기
            int prob = RsNetRandom.CreateRandomNumber(0, maxRate);
            int probSum = 0;
            // Cumulative walk: with [28, 27, 45], the running sums are 28, 55 and 100. A draw of
            // 60 first falls below 100, so index 2 is returned.
            for (int i = 0; i < normalizedRateArray.Length; ++i)
            {
                probSum += normalizedRateArray[i];
                if (prob < probSum)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Totals the direct price of a zone per currency, then the cost of buying the required
        /// items the player is short of. That total is converted into a single cash "pass" price.
        /// currentItemCounts must line up with ReqItemIdArray; a different length returns false
        /// with only the direct prices filled in.
        /// </summary>
        public static bool CalculateZoneOpenPayInfo(DBC_ZoneList dbcZoneList, int[] currentItemCounts, out RsNetZoneOpenPayInfo payInfo)
        {
            payInfo = new RsNetZoneOpenPayInfo();
            
            // 구역의 전시물 총 가격 구하기
            for (int j = 0; j < dbcZoneList.BuyPriceTypeArray.Length; ++j)
            {
                // Type and value arrays are paired by index. Entries beyond the value array, and
                // non-positive values, are ignored.
                if ((j < dbcZoneList.BuyPriceValueArray.Length) && (dbcZoneList.BuyPriceValueArray[j] > 0))
                {
                    switch (dbcZoneList.BuyPriceTypeArray[j])
                    {
                        case Ref_PriceType.GOLD:
                            payInfo.GoldValue += dbcZoneList.BuyPriceValueArray[j];
                            break;
                        case Ref_PriceType.CASH:
                            payInfo.CashValue += dbcZoneList.BuyPriceValueArray[j];
                            break;
                        case Ref_PriceType.HEART:
                            payInfo.HeartValue += dbcZoneList.BuyPriceValueArray[j];
                            break;
                    }
                }
            }

            // 구역의 필요 아이템 관련 가격
            bool ddcError = false;
            if (currentItemCounts.Length != dbcZoneList.ReqItemIdArray.Length)
            {
                return false;
            }

            for (int j = 0; j < dbcZoneList.ReqItemIdArray.Length; ++j)
            {
                if (j < dbcZoneList.ReqItemValueArray.Length)
                {
                    var dbcItemData = DBC_ItemData.GetData((int)dbcZoneList.ReqItemIdArray[j], true);
                    if (dbcItemData != null)
                    {
                        // The shortfall is the required amount, floored at 0, minus the amount
                        // already held. Only a positive shortfall is priced; for example, needing
                        // 5 while holding 2 adds 3 times the item's BuyPriceValue to that
                        // currency's item total.
                        int requiredCount = Math.Max(0, dbcZoneList.ReqItemValueArray[j]) - currentItemCounts[j];
                        if (requiredCount > 0)
                        {
                            switch (dbcItemData.BuyPriceType)
                            {
                                case Ref_PriceType.GOLD:
                                    payInfo.ItemGoldValue += requiredCount * dbcItemData.BuyPriceValue;
                                    break;
                                case Ref_PriceType.CASH:
                                    payInfo.ItemCashValue += requiredCount * dbcItemData.BuyPriceValue;
                                    break;
                                case Ref_PriceType.HEART:
                                    payInfo.ItemHeartValue += requiredCount * dbcItemData.BuyPriceValue;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // An unknown item ID does not stop the calculation. It only makes the
                        // final return value false, while payInfo still holds the other sums.
                        ddcError = true;
                    }
                }
            }

            // 패스 구매에 필요한 다이아 가격
            int goldHeart2Cash = (int)Math.Ceiling((float)(payInfo.GoldValue + payInfo.ItemGoldValue) / RsServerConstants.Get.GOLD_CASH_EXCHANGE_RATE);
            // Example: gold totals of 1000 + 250 at an exchange rate of 100 give ceil(12.5) = 13.
            // Hearts of 30 at a rate of 10 give 3. With 20 cash the sum is 36, and a
            // ZONE_OPEN_CASH_RATE of 150 makes PassCashValue ceil(36 * 150 / 100) = 54.
            int heartHeart2Cash = (int)Math.Ceiling((float)(payInfo.HeartValue + payInfo.ItemHeartValue) / RsServerConstants.Get.HEART_CASH_EXCHANGE_RATE);

            payInfo.PassCashValue = (int)Math.Ceiling((float)(goldHeart2Cash + heartHeart2Cash + payInfo.CashValue + payInfo.ItemCashValue) * RsServerConstants.Get.ZONE_OPEN_CASH_RATE / 100.0f);

            return !ddcError;
        }

        public static string GetRandomProfileUrl()
        {
            // The {1:00} format pads to two digits, so a draw of 7 gives user07.jpg under
            // RsNetworkDefine.ImageUrl.
            return string.Format("{0}/MHDC/Profiles/user{1:00}.jpg", RsNetworkDefine.ImageUrl, RsNetRandom.CreateRandomNumber(1, 42));
        }

        #endregion
    }
}
