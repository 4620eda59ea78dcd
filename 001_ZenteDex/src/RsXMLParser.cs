/*
 * Turns patcher XML text into an AssetList through one shared instance. Every element at any depth
 * that has a FileName attribute becomes one PatchInfo, in document order.
 */
using System.Xml;

/// <summary>
/// 패처 XML 읽기: 속성(FileName, FileSize, ABMD5, LzmaMD5)이 있는 요소 하나가 파일 하나.
/// </summary>
public class RsXMLParser
{
    private static readonly RsXMLParser m_Instance = new RsXMLParser();
    public static RsXMLParser Get { get { return m_Instance; } }

    public AssetList ReadPatcherXML(string xmlText)
    {
        AssetList list = new AssetList();

        XmlDocument doc = new XmlDocument();
        // Malformed XML throws from LoadXml; nothing here catches it.
        doc.LoadXml(xmlText);
        foreach (XmlElement element in doc.GetElementsByTagName("*"))
        {
            if (!element.HasAttribute("FileName"))
                continue;

            PatchInfo info = new PatchInfo();
            info.FileName = element.GetAttribute("FileName");
            // A missing or non-numeric FileSize leaves the size at 0.
            long.TryParse(element.GetAttribute("FileSize"), out info.FileSize);
            info.ABMD5 = element.GetAttribute("ABMD5");
            info.LzmaMD5 = element.GetAttribute("LzmaMD5");
            list.Add(info);
        }
        return list;
    }
}
