/*
 * Serializable record holding an integer slotInt (default -1) and lastSlotId with a list of
 * AdData; a null list argument becomes an empty list.
 */
using System.Collections.Generic;

[System.Serializable]
public class AdSlotData
{
    public int slotInt;
    public int lastSlotId;
    public List<AdData> advert = new List<AdData>();

    public AdSlotData(int newSlotInt = -1, List<AdData> newAdvert = null)
    {
        slotInt = newSlotInt;

        if (newAdvert == null)
        {
            advert = new List<AdData>();
        }
        else
        {
            advert = newAdvert;
        }
    }
}
