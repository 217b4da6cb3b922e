/*
 * Platform target registered as the player's cage target when it starts. Its Activate and Remove
 * have empty bodies, Transform returns null, and its flags keep their default false.
 */
using System;
using HitMasters3D.Infra;
using HitMasters3D.Manager;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    public class FinishTargetPresenter : MonoBehaviour, IPlatformTarget
    {
        public Transform Transform => null;

        public bool Activated { get; private set; }

        public event Action BecameUnacceptable;

        public bool Acceptable { get; private set; }
        public bool IsTargeted { get; private set; }
        public bool IsDestroying { get; private set; }
        public Transform SensitivePart { get; }
        public float DeathHeightThreshold { get; set; }

        void Start()
        {
            // Requires GameManager's PlayerPresenter to exist when Start runs.
            GameManager.Instance.PlayerPresenter.CageTargetPresenter = this;
        }

        public void Activate()
        {
            
        }

        public void Remove()
        {
           
        }
    }
}
