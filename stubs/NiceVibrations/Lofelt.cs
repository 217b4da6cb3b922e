// Stand-in for the Lofelt NiceVibrations plug-in: the haptic controller's switch.
namespace Lofelt.NiceVibrations;

public static class HapticController
{
    public static bool vibrateOnSequenceSounds { get; set; }
}
