// Stand-in for the Plugins.MiroTec sound manager: remembers the clips it was asked to play.
using System.Collections.Generic;

namespace Plugins.MiroTec;

public class SoundManager
{
    internal static SoundManager s_Instance;
    public static SoundManager Instance => s_Instance ??= new SoundManager();

    // Every clip name played, in order.
    public readonly List<string> Played = new();
    public void PlayOneShot(string clipName) => Played.Add(clipName);
}
