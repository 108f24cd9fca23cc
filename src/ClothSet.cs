/*
 * A named group of cloth ids that ClothManager builds from the catalogue.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClothSet
{
    public string Name;
    public List<int> SetPieces = new List<int>();
}
