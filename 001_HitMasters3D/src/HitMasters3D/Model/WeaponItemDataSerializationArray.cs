using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class WeaponItemDataSerializationArray
	{
		/// <summary>
		/// Records hold no weapon id, so array order identifies each weapon.
		/// </summary>
		public WeaponItemDataSerialization[] array;
	}
}
