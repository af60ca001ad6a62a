/*
 * Stand-in for the analytics backend, which can't be had here: each logged screen is written
 * with Debug.Log and nothing is sent anywhere.
 */
using UnityEngine;
using WelbeVel.Analytics.Api;

public class DebugAnalyticsService : IAnalyticsService
{
    public void LogScreen(string name)
    {
        Debug.Log("Analytics - LogScreen " + name);
    }
}
