using System;

namespace HitMasters3D.Systems
{
    public class HealthSystem
    {
        public event Action Died;

        public int Health { get; private set; }
        public int MaxHealth { get; private set; }
        /// <summary>
        /// Dead means Health is exactly zero; a negative value would read as not dead.
        /// </summary>
        public bool Dead => Health == 0;
        public bool Damaged => Health < MaxHealth;

        public void TakeDamage(int damage)
        {
        }

        public void Kill()
        {
        }
    }
}
