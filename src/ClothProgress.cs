/*
 * The player's unlocked and purchased cloth ids, written as repeated u and p XML elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ClothProgress
{
    [XmlElement("u")]
    public List<int> Unlocked { get; set; }

    [XmlElement("p")]
    public List<int> Purchased { get; set; }
}
