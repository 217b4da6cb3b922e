using UnityEngine;

namespace HitMasters3D.Model
{
	/// <summary>
	/// A knife's weapon item; the shop's preview tells knives apart by this type.
	/// </summary>
	[CreateAssetMenu(menuName = "HitMasters3D/Create Knife", fileName = "Knife")]
	public class Knife : WeaponItemData
	{
	}
}
