using HitMasters3D.Model;

namespace HitMasters3D.Repository
{
    /// <summary>
    /// The guids of the shop's configs that the tabs read through ModelController.GetData.
    /// </summary>
    public static class LevelEventHandlerProvider
    {
        public static class LevelManager
        {
            public static class WeaponBoostData
            {
                public static readonly AssetGuid<Common> AssetGuid = new AssetGuid<Common>(nameof(Shop.common));
            }

            public static class RareData
            {
                public static readonly AssetGuid<Rare> AssetGuid = new AssetGuid<Rare>(nameof(Shop.rare));
            }
        }
    }
}
