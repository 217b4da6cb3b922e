// Stand-in for the MoreMountains NiceVibrations plug-in: haptic requests are recorded, nothing vibrates.
using System.Collections.Generic;

namespace MoreMountains.NiceVibrations;

public enum HapticTypes { Selection }

public static class MMVibrationManager
{
    // Every haptic requested, in order.
    public static readonly List<HapticTypes> Requests = new();
    public static void Haptic(HapticTypes type) => Requests.Add(type);
}
