using UnityEngine;

namespace HitMasters3D.Model
{
	/// <summary>
	/// The AK-47's weapon item; the shop's preview tells it apart by this type.
	/// </summary>
	[CreateAssetMenu(menuName = "HitMasters3D/Create AK47", fileName = "AK47")]
	public class AK47 : WeaponItemData
	{
	}
}
