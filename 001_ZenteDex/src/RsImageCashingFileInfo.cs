/*
 * Records one cached image for XML storage: its source URL, the file name it was saved under and
 * its last-use time, while the decoded texture stays in memory only.
 */
using System.Xml;
using System.Xml.Serialization;
using System;
using UnityEngine;

public class RsImageCashingFileInfo
{
    [XmlElement("ImageUrl")]
    public string ImageUrl;

    [XmlElement("FilePath")]
    public string FilePath;

    [XmlElement("LastUseTime")]
    public DateTime LastUseTime;

    [XmlIgnore]
    protected Texture2D mTexture;

    [XmlIgnore]
    public Texture2D Tex
    {
        get { return mTexture; }
        set 
        {
            if (mTexture == null)
            {
                mTexture = value;
            }
            mTexture = value;
        }
    }
}
