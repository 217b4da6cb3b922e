// Stand-in for Unity Addressables: AssetReference (a GUID only; nothing is loaded).
using System;

namespace UnityEngine.AddressableAssets;

[Serializable]
public class AssetReference
{
    [SerializeField] string m_AssetGUID = "";
    public AssetReference() { }
    public AssetReference(string guid) => m_AssetGUID = guid ?? "";
    public virtual string AssetGUID => m_AssetGUID;
}
