/*
 * A stub that ignores the callback and only logs that impression listening needs ENABLE_TOPON.
 */
using UnityEngine;
using System;

public class GATopOnIntegration 
{
    public static void ListenForImpressions(Action<string> callback) =>
        Debug.Log("ListenForImpressions method is available only when ENABLE_TOPON is defined.");
}
