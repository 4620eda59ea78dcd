/*
 * Holds a serializable list of admin article entries, each pairing an article id with a numeric
 * registration time.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlInclude(typeof(AdminArticleInfo))]
public class AdminArticleReadInfo
{
    [XmlElement]
    public List<AdminArticleInfo> Admininfolist = new List<AdminArticleInfo>();
}

public class AdminArticleInfo
{
    public string articleid;
    public long regTime;
}
