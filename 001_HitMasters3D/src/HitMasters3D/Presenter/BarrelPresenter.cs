/*
 * Turns a hit into an explosion in two steps. Hit only marks the barrel and raises Exploded, once;
 * any later hit is ignored. The push comes when Explode is called: it finds every collider within
 * damageRadius (4 by default) and takes the IExplosionResponsible on it or a parent. Each
 * responder gets Response once, with the unit direction from the barrel to it. Then the explosion
 * sound plays if an SFXManager exists, and the barrel is destroyed.
 */
using System;
using System.Collections.Generic;
using HitMasters3D.Manager;
using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    /// <summary>
    /// A barrel that explodes when a thrown object hits it: everything that responds to
    /// explosions within its damage radius is pushed away from it.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class BarrelPresenter : MonoBehaviour, IExplosible, IHittable
    {
        public event Action<IExplosible> Exploded;

        [SerializeField] private Barrel barrel = new Barrel { damageRadius = 4f };

        private bool _exploded;

        public void Hit(Vector3 direction, Vector3 position)
        {
            if (_exploded)
                return;

            _exploded = true;
            Exploded?.Invoke(this);
        }

        public void Explode()
        {
            var responded = new HashSet<IExplosionResponsible>();
            foreach (var collider in Physics.OverlapSphere(transform.position, barrel.damageRadius))
            {
                var responsible = collider.GetComponentInParent<IExplosionResponsible>();
                // The set keeps a character with several colliders in range from being pushed more
                // than once.
                if (responsible != null && responded.Add(responsible))
                    responsible.Response(((responsible as UnityEngine.Component).transform.position - transform.position).normalized);
            }

            if (SFXManager.Instance)
                SFXManager.Instance.PlaySound(Sound.Explosion);
            Destroy(gameObject);
        }
    }
}
