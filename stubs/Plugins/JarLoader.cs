// Stand-in for the Android device plug-in (JarLoader): a haptic pulse is printed.
using UnityEngine;

public static class JarLoader
{
    public static void DoHapticFeedback(int Strength)
    {
        Debug.Log("Haptic pulse: " + Strength);
    }
}
