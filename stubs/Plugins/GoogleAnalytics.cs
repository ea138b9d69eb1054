// Stand-in for the Google Analytics plug-in: each event is printed, not sent.
using UnityEngine;

public class GoogleAnalytics
{
    public static GoogleAnalytics Instance = new GoogleAnalytics();

    public void LogEvent(string Category, string Action, string Label, long Value)
    {
        Debug.Log("Analytics: " + Category + " | " + Action + " | " + Label + " | " + Value);
    }
}
