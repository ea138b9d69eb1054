/// <summary>
/// One advert of an AdSlotData.
/// </summary>
[System.Serializable]
public class AdData
{
}
