// Stand-in for the MoreMountains NiceVibrations plug-in: a haptic request does nothing (there is no device).
namespace MoreMountains.NiceVibrations;

public enum HapticTypes { Selection }

public static class MMVibrationManager
{
    public static void Haptic(HapticTypes type) { }
}
