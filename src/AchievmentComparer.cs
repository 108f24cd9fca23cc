/*
 * Sorts Achievment objects by ascending SortId through the non-generic IComparer, and equal
 * SortIds compare as 0.
 */
using System.Xml.Serialization;
using UnityEngine;

public class AchievmentComparer : System.Collections.IComparer
{
    public int Compare(object x, object y)
    {
        Achievment achievmenX = (Achievment)x;
        Achievment achievmenY = (Achievment)y;
        if (achievmenX.SortId > achievmenY.SortId)
            return 1;
        if (achievmenX.SortId < achievmenY.SortId)
            return -1;
        else
            return 0;
    }
}
