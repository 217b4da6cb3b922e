/*
 * Maps the asset guids of the weapon-boost and rare data to the shop's common and rare configs,
 * and returns each one cast to the guid's type. A guid not set in the constructor throws
 * KeyNotFoundException from the dictionary.
 */
using System.Collections.Generic;
using HitMasters3D.Model;
using HitMasters3D.Repository;

namespace HitMasters3D.Service
{
    /// <summary>
    /// The shop's configs by asset guid.
    /// </summary>
    public class ModelController
    {
        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

        public ModelController(Shop shop)
        {
            _data[LevelEventHandlerProvider.LevelManager.WeaponBoostData.AssetGuid.Value] = shop.common;
            _data[LevelEventHandlerProvider.LevelManager.RareData.AssetGuid.Value] = shop.rare;
        }

        public T GetData<T>(AssetGuid<T> guid) => (T)_data[guid.Value];
    }
}
