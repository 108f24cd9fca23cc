/*
 * One clothing item read from XML, with the short attributes id, g, s and p mapped to ID, Group,
 * Slot and Price.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ClothData
{
    [XmlAttribute("id")]
    public int ID { get; set; }

    [XmlAttribute("g")]
    public string Group { get; set; }

    [XmlAttribute("s")]
    public Slots Slot { get; set; }

    [XmlAttribute("p")]
    public int Price { get; set; }

    public enum Slots
    {
        Head = 0,
        Chest = 1,
        Legs = 2,
        Boots = 3
    }
}
