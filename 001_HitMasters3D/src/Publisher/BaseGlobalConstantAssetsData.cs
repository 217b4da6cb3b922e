using HitMasters3D.Model;

namespace Publisher
{
    /// <summary>
    /// The game's constant settings asset, loaded from Resources under its type name.
    /// </summary>
    public class BaseGlobalConstantAssetsData : SingletonScriptableObject<BaseGlobalConstantAssetsData>
    {
        public Rare rare;
    }
}
