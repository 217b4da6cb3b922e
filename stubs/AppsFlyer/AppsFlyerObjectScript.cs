// Stand-in for the AppsFlyer plug-in: the object script that holds the SDK key (no SDK calls).
using UnityEngine;

public class AppsFlyerObjectScript : MonoBehaviour
{
    public string devKey;
}
