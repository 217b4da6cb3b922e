// Stand-in for Unity Addressables: AssetReference (a GUID only; nothing is loaded).
using System;

namespace UnityEngine.AddressableAssets;

[Serializable]
public class AssetReference
{
    [SerializeField] string m_AssetGUID = "";
    public virtual string AssetGUID => m_AssetGUID;
}
