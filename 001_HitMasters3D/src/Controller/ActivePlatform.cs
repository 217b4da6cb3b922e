/*
 * Reports on the platform PlatformsManager marks as active: how many targets it holds and how many
 * of them are being destroyed. Both counts are read fresh on each access through the shared
 * Instance. Both fall back to 0 when no manager or no active platform exists.
 */
using System.Linq;
using HitMasters3D.Presenter;

namespace Controller
{
    /// <summary>
    /// The platform the player is at, as PlatformsManager picks it.
    /// </summary>
    public class ActivePlatform
    {
        public class Targets
        {
            public int Amount => Platform != null ? Platform.Targets.Count : 0;
        }

        public static ActivePlatform Instance { get; } = new ActivePlatform();

        public Targets ActivePlatformTargets { get; } = new Targets();

        public int HittedTargetAmount => Platform != null ? Platform.Targets.Count(target => target.IsDestroying) : 0;

        private static PlatformPresenter Platform => PlatformsManager.Instance != null ? PlatformsManager.Instance.ActivePlatform : null;
    }
}
