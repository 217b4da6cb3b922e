/*
 * Tells whether a level has a boss: None or Boss.
 */
namespace HitMasters3D.Service
{
    public enum BossLevelType
    {
        None,
        Boss
    }
}
