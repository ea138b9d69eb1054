/*
 * Awake loads the settings and analytics fields from three PlayerPrefs keys, falling back to each
 * field's starting value when a key is missing, and SaveSingle writes one group back under the
 * same keys; booleans are stored as 1 or 0.
 */
using UnityEngine;

/// <summary>
/// Singleton for the saved player data, kept in PlayerPrefs: settings and analytics.
/// </summary>
public class SaveDataManager : MonoBehaviour
{
    public static SaveDataManager Instance;
    public SettingsData PlayerSettings = new SettingsData();
    public AnalyticsData PlayerAnalytics = new AnalyticsData();

    public enum SaveDataTypes
    {
        SavedData_Settings,
        SavedData_Analytics
    }

    [System.Serializable]
    public class SettingsData
    {
        public GameManager.ControlMethods ControlMethod;
        /// <summary>
        /// Used while no setting has been saved yet.
        /// </summary>
        public bool IsRightHanded = true;
    }

    [System.Serializable]
    public class AnalyticsData
    {
        public bool HasSelectedControls;
    }

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
        // The enum is stored as its int value.
        PlayerSettings.ControlMethod = (GameManager.ControlMethods)PlayerPrefs.GetInt("ControlMethod", (int)PlayerSettings.ControlMethod);
        PlayerSettings.IsRightHanded = PlayerPrefs.GetInt("IsRightHanded", PlayerSettings.IsRightHanded ? 1 : 0) == 1;
        PlayerAnalytics.HasSelectedControls = PlayerPrefs.GetInt("HasSelectedControls", PlayerAnalytics.HasSelectedControls ? 1 : 0) == 1;
    }

    /// <summary>
    /// Writes only the keys of the chosen group, leaving the other group's saved values as they
    /// are.
    /// </summary>
    public void SaveSingle(SaveDataTypes Type)
    {
        switch (Type)
        {
            case SaveDataTypes.SavedData_Settings:
                PlayerPrefs.SetInt("ControlMethod", (int)PlayerSettings.ControlMethod);
                PlayerPrefs.SetInt("IsRightHanded", PlayerSettings.IsRightHanded ? 1 : 0);
                break;
            case SaveDataTypes.SavedData_Analytics:
                PlayerPrefs.SetInt("HasSelectedControls", PlayerAnalytics.HasSelectedControls ? 1 : 0);
                break;
        }
    }
}
