/*
 * Keeps the attached GameObject alive across scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoadRootSdk : MonoBehaviour
{
    private static bool wasFirstAwake;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
