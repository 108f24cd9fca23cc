/*
 * XML description of one upgrade: its base value, gain per level and price per level, under short
 * attribute names.
 */
using UnityEngine;
using System.Xml.Serialization;

public class UpgradeData
{
    [XmlAttribute("n")]
    public string Name { get; set; }

    [XmlAttribute("bv")]
    public float BaseValue { get; set; }

    [XmlAttribute("gpu")]
    public float[] GainPerUpgrade { get; set; }

    [XmlAttribute("l")]
    public string Label { get; set; }

    [XmlAttribute("p")]
    public int[] UpgradePrices { get; set; }
}
