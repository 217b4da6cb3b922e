using System;
using System.Linq;
using Newtonsoft.Json;

namespace HitMasters3D.Model
{
	[Serializable]
	public class WeaponItemDataSerializationArray
	{
		/// <summary>
		/// Records hold no weapon id, so array order identifies each weapon.
		/// </summary>
		public WeaponItemDataSerialization[] array;

		/// <summary>
		/// The items themselves; only their saved state (array) is written.
		/// </summary>
		[JsonIgnore]
		public WeaponItemData[] items;

		public WeaponItemDataSerializationArray()
		{
		}

		public WeaponItemDataSerializationArray(WeaponItemData[] items)
		{
			this.items = items;
			array = items.Select(item => item.GetSerializationObject()).ToArray();
		}
	}
}
