/*
 * A stub that ignores the callback and only logs that impression listening needs
 * ENABLE_MOPUB_REVENUE.
 */
using UnityEngine;
using System;

public class GAMopubIntegration
{
    public static void ListenForImpressions(Action<string> callback) =>
        Debug.Log("ListenForImpressions method is available only when ENABLE_MOPUB_REVENUE is defined.");
}
