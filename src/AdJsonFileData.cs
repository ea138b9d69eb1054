/*
 * Serializable wrapper for a list of AdSlotData; passing null or nothing to the constructor leaves
 * slotInts as an empty list.
 */
using System.Collections.Generic;

[System.Serializable]
public class AdJsonFileData
{
    public List<AdSlotData> slotInts = new List<AdSlotData>();

    public AdJsonFileData(List<AdSlotData> newSlotIntsData = null)
    {
        if (newSlotIntsData == null)
        {
            slotInts = new List<AdSlotData>();
        }
        else
        {
            slotInts = newSlotIntsData;
        }
    }
}
