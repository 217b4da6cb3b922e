/*
 * Boots the game's services. The execution order of -2000 makes this Awake run ahead of scripts
 * with a higher order, so the VFX system, level config provider, timers and event provider are
 * registered in Context before others ask for them. Instance points at the last Global awoken.
 * Update ticks the timers service Awake registered, with both scaled and unscaled frame time.
 */
using Game.Services;
using HitMasters3D.Service;
using HitMasters3D.Systems;
using Module.Features;
using Timers;
using UnityEngine;

namespace HitMasters3D.Configs
{
    /// <summary>
    /// The boot scene's entry point: it runs before every other script and registers the game's
    /// services, then drives the timers.
    /// </summary>
    [DefaultExecutionOrder(-2000)]
    public class Global : MonoBehaviour
    {
        public static Global Instance { get; private set; }

        [SerializeField] private GlobalConfig config = new GlobalConfig();
        [SerializeField] private ParticleSystem hitVFX;

        private TimersService _timersService;

        public GlobalConfig Config => config;
        public GameStateSwitcher GameStateSwitcher => GameStateSwitcher.Instance;
        public UIManager UIManager => UIManager.Instance;

        private void Awake()
        {
            Instance = this;

            Context.Register(new VFXSystem(hitVFX));
            Context.Register(new LevelConfigProvider());
            Context.Register(_timersService = new TimersService());
            Context.Register<IEventProvider>(new EventProvider());
        }

        private void Update()
        {
            _timersService.Tick(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
