// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3). Our own small stand-in written from the game's calls; it logs each hit and sends nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("GA session start");
    }

    public void StopSession()
    {
        Debug.Log("GA session stop");
    }

    public void LogScreen(string title)
    {
        Debug.Log("GA screen: " + title);
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("GA event: " + category + " / " + action + " / " + label + " / " + value);
    }
}
