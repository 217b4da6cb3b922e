using System.Collections.Generic;
using HitMasters3D.Repository;
using SoundManager = Plugins.MiroTec.SoundManager;

namespace HitMasters3D.Service
{
    /// <summary>
    /// Plays the shop's sounds by name through the sound plug-in. The plug-in only plays one-shots,
    /// so a looping sound is kept as playing until stopped and is not started twice meanwhile.
    /// </summary>
    public class AudioService
    {
        private readonly HashSet<SoundID> _looping = new HashSet<SoundID>();

        public void PlaySound(SoundID id, float volume, float delay, float pitch, bool loop)
        {
            if (loop && !_looping.Add(id))
                return;

            SoundManager.Instance.PlayOneShot(id.ToString());
        }

        public void StopSound(SoundID id)
        {
            _looping.Remove(id);
        }
    }
}
