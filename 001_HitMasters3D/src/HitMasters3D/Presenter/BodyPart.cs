/*
 * Marks a collider as a hittable part of a person and forwards each hit, with its part type and
 * owner kind, through WasHit to whoever subscribes, such as the owning character. While
 * OverrideGravity is set, the part's Rigidbody also gets a downward acceleration read from the
 * level config on every physics step.
 */
using HitMasters3D.Model;
using UnityEngine;
using System;
using HitMasters3D.Service;

namespace HitMasters3D.Presenter
{
    [RequireComponent(typeof(Collider))]
    public class BodyPart : MonoBehaviour, IHittable
    {
        [SerializeField] public Type type;

        [SerializeField] public Person person;

        public event Action<Type, Vector3, Person> WasHit;
        public event Action<Type> Hitting;
        private Rigidbody _rigidbody;

        private bool _overrideGravity;

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        private  void Start()
        {
        }

        public void Hit(Vector3 direction, Vector3 position)
        {
            WasHit?.Invoke(type, position,person);
        }

        public void SetPerson(Person person)
        {
            this.person = person;
        }

        public bool OverrideGravity
        {
            get => _overrideGravity;
            set => _overrideGravity = value;
        }
        void FixedUpdate()
        {
            
            if (OverrideGravity)
            {   
                var levelConfigProvider = Context.GetService<LevelConfigProvider>();
                // Gravity is read as a magnitude and negated to point down, so a config value of
                // 9.8 gives (0, -9.8, 0); Acceleration mode makes the result independent of the
                // body's mass.
                Vector3 gravity = new Vector3(0f, -levelConfigProvider.Config.Common.Gravity, 0f);
                _rigidbody.AddForce(gravity, ForceMode.Acceleration);
            }
        }
        public enum Type
        {
            None,
            Limb,
            Body,
            Head,
            Hips,
            Pelvis,
            Chest
        }

        public enum Person
        {
            None,
            Enemy,
            Hostage,
            Character
        }
    }
}
