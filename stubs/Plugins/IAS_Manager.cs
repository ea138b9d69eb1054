// Stand-in for the in-app cross-promotion (IAS) banner plug-in: refreshing only prints.
using UnityEngine;

public static class IAS_Manager
{
    public static void RefreshBanners()
    {
        Debug.Log("IAS: banners refreshed");
    }
}
