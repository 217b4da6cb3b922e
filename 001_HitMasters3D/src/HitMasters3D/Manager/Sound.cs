/*
 * Sound effect identifiers, with None as the zero, default value.
 */
namespace HitMasters3D.Manager
{
	public enum Sound
	{
		None,
		Knife,
		Explosion,
		Hit,
		HeadShotHit
	}
}
