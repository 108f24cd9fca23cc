/*
 * Saved level of one upgrade, matched to UpgradeData by Name and written as a u XML element.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
[XmlType("u")]
public class UpgradeProgress
{
    [XmlAttribute("n")]
    public string Name { get; set; }

    [XmlAttribute("l")]
    public int Level { get; set; }
}
