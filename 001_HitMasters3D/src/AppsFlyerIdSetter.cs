using UnityEngine;

public class AppsFlyerIdSetter : MonoBehaviour
{
    [SerializeField] private AppsFlyerObjectScript appsFlyerObjectScript;
    [Header(Constants.ANDROID_ONLY)] [SerializeField]
    private string AndroidDevKey;
    [Header(Constants.IOS_ONLY)][SerializeField] private string iOSDevKey;
    #region Unity code

    private void Awake()
    {
#if UNITY_ANDROID || UNITY_IOS
        appsFlyerObjectScript.devKey = GetDevKey();
#endif
    }
    #endregion
    
    public string GetDevKey()
    {
#if UNITY_IOS
        return iOSDevKey;
#else
        return AndroidDevKey;
#endif
    }
    void OnValidate()
    {
#if UNITY_EDITOR
        appsFlyerObjectScript.devKey = GetDevKey();
        UnityEditor.EditorUtility.SetDirty(appsFlyerObjectScript);
        UnityEditor.AssetDatabase.SaveAssetIfDirty(appsFlyerObjectScript);
#endif
    }
}
