/*
 * Holds a character's hit points, starting full at maxHealth. ApplyDamage lowers them and Kill
 * drops them straight to zero; whichever call reaches zero first raises Died, and both calls are
 * ignored after that.
 */
using System;

namespace HitMasters3D.Systems
{
    public class HealthSystem
    {
        public event Action Died;

        public int Health { get; private set; }
        public int MaxHealth { get; private set; }
        public bool Dead => Health == 0;
        public bool Damaged => Health < MaxHealth;

        public HealthSystem(int maxHealth)
        {
            MaxHealth = maxHealth;
            Health = maxHealth;
        }

        /// <summary>
        /// Health never drops below zero; Died is raised once, when it reaches zero.
        /// </summary>
        public void ApplyDamage(int damage)
        {
            if (Dead)
                return;

            // With 5 health, 8 damage leaves 0, not -3, so the Dead check below sees exactly zero.
            Health = Math.Max(0, Health - damage);

            if (Dead)
                Died?.Invoke();
        }

        public void Kill()
        {
            if (Dead)
                return;

            Health = 0;
            Died?.Invoke();
        }
    }
}
