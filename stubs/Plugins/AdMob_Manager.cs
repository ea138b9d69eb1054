// Stand-in for the AdMob ad plug-in: an interstitial is asked for and never loads here.
using UnityEngine;

public class AdMob_Manager
{
    public static AdMob_Manager Instance = new AdMob_Manager();
    public bool IntIsReady { get; private set; }
    public bool IntIsLoading { get; private set; }
    public bool IntWantedVisible { get; private set; }

    public void LoadInterstitial(bool ShowWhenReady, bool IsBackup)
    {
        IntWantedVisible = ShowWhenReady;
        Debug.Log("AdMob: interstitial requested; none loads here");
    }

    public void CancelInterstitial()
    {
        IntWantedVisible = false;
    }
}
