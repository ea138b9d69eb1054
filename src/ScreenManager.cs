using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton for the UI screens, one object a screen in the order of ScreenType.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    public static ScreenManager Instance;
    public List<GameObject> Screens = new List<GameObject>();
    public ScreenType CurrentScreen { get; set; }
    private ScreenType PreviousScreen;

    public enum ScreenType
    {
        Menu,
        Loading,
        Ingame,
        Pause,
        ControlSelect,
        Backscreen
    }

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }

    /// <summary>
    /// Shows the screen. With HideOthers it also hides every other screen and becomes the current
    /// one; without, it opens over the current screen, which stays current.
    /// </summary>
    public void SetScreen(ScreenType Type, bool HideOthers)
    {
        if (HideOthers == true)
        {
            for (int i = 0; i < Screens.Count; i++)
            {
                Screens[i].SetActive(false);
            }
            PreviousScreen = CurrentScreen;
            CurrentScreen = Type;
        }
        Screens[(int)Type].SetActive(true);
    }

    /// <summary>
    /// Hiding the current screen brings back the one that was current before it.
    /// </summary>
    public void HideScreen(ScreenType Type)
    {
        Screens[(int)Type].SetActive(false);
        if (CurrentScreen == Type)
        {
            CurrentScreen = PreviousScreen;
            Screens[(int)CurrentScreen].SetActive(true);
        }
    }

    public bool IsIngame()
    {
        return CurrentScreen == ScreenType.Ingame;
    }
}
