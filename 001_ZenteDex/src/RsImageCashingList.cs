/*
 * Holds every cached-image record so the whole cache index serializes as one XML document, one
 * CashingFileInfo element each.
 */
using System.Xml;
using System.Xml.Serialization;
using System;
using UnityEngine;
using System.Collections.Generic;

[XmlInclude(typeof(RsImageCashingFileInfo))]
[Serializable]
public class RsImageCashingList
{
    [XmlElement("CashingFileInfo")]
    public List<RsImageCashingFileInfo> CashingFileInfo = new List<RsImageCashingFileInfo>();
}
