using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    /// <summary>
    /// A platform of the level with the targets (enemies) that stand on it; it is cleared once
    /// every target is destroyed.
    /// </summary>
    public class PlatformPresenter : MonoBehaviour
    {
        public static event Action<PlatformPresenter> TargetsListChanged;

        [SerializeField] private int money;
        [SerializeField] private int length;

        private int _destroyingTargetsAmount;

        public List<IPlatformTarget> Targets { get; } = new List<IPlatformTarget>();

        public int TargetsAmount { get; set; }

        public int AcceptableTargetsAmount { get; set; }

        public int CurrentMoney => money;

        public int Length => length;

        /// <summary>
        /// The platform's distance from the player, kept by PlatformsManager.
        /// </summary>
        public int Number { get; set; }

        public bool IsDied => Targets.All(target => target.IsDestroying);

        private void Awake()
        {
            CustomStart();
        }

        private void Update()
        {
            CustomUpdate();
        }

        /// <summary>
        /// Takes the targets standing on the platform.
        /// </summary>
        public void CustomStart()
        {
            Targets.Clear();
            Targets.AddRange(GetComponentsInChildren<IPlatformTarget>(true));
            _destroyingTargetsAmount = 0;
            TargetsListChanged?.Invoke(this);
        }

        /// <summary>
        /// Kills every target still standing.
        /// </summary>
        public void CustomClear()
        {
            foreach (var target in Targets.ToList())
            {
                if (!target.IsDestroying && target is IKillable killable)
                    killable.Kill();
            }

            CustomUpdate();
        }

        /// <summary>
        /// Reports each target that has gone since the last update.
        /// </summary>
        public void CustomUpdate()
        {
            int destroyingTargetsAmount = Targets.Count(target => target.IsDestroying);
            if (destroyingTargetsAmount == _destroyingTargetsAmount)
                return;

            _destroyingTargetsAmount = destroyingTargetsAmount;
            TargetsListChanged?.Invoke(this);
        }
    }
}
