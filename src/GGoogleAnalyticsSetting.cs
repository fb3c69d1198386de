/*
 * Hands the inspector-set GAv4 object to the analytics manager on Awake.
 */
using System;
using UnityEngine;

public class GGoogleAnalyticsSetting : MonoBehaviour
{
    public UnityEngine.Object GAv4;
    public void Awake()
    {
        GGoogleAnalyticsManager.Inst.GAv4 = GAv4;
    }
}
