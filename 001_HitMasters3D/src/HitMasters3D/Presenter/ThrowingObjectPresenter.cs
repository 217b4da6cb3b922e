using System.Collections;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    /// <summary>
    /// Flies at constant speed along the thrown direction, sticks to the first thing its box cast
    /// or a collision reports, then freezes.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class ThrowingObjectPresenter : MonoBehaviour, IUtilizable
    {
        [SerializeField]
        private Transform stuckPoint;

        [SerializeField]
        private Transform rotationPoint;

        [SerializeField]
        private TrailRenderer trailRenderer;

        private float boxCastScaleMultiplier;
        
        private Transform _transform;
        private Coroutine _spinningMoveRoutine;

        private Rigidbody _rigidbody;

        private Vector3 _stuckOriginalLocalPosition;
        private Quaternion _stuckOriginalLocalRotation;
        
        private Vector2 _throwingStartRotation = new Vector2(-150, 150);
        private RaycastHit _rayHit;
        private Vector3 _direction;
        private float _speed = 1f;

        private void Awake()
        {
            _transform = transform;

            _stuckOriginalLocalPosition = stuckPoint.localPosition;
            _stuckOriginalLocalRotation = stuckPoint.localRotation;

            Setup();
        }

        private void Start()
        {
            boxCastScaleMultiplier = 0.94f;
        }

        private void FixedUpdate()
        {
            if (_rigidbody != null)
            {
                _rigidbody.velocity = _direction * _speed;

                // Half extents are 0.5 times the multiplier on each axis (0.47 after Start, 0.5
                // once the spin branch has run), probing the step's travel ahead, at least 0.1 units.
                if (Physics.BoxCast(_transform.position,Vector3.one / 2 * boxCastScaleMultiplier, _direction, out _rayHit, Quaternion.identity, Mathf.Max(.1f, _speed * Time.fixedDeltaTime)))
                {
                    _rigidbody.position = _rayHit.point;
                    HandleCollision(_rayHit.collider, new[] { _rayHit.point });

                    if (_spinningMoveRoutine != null)
                    {
                        StopCoroutine(_spinningMoveRoutine);
                        _spinningMoveRoutine = null;
                    }
                }
                else if (_spinningMoveRoutine != null)
                {
                    // While spinning with nothing ahead, the box widens to a full unit and
                    // velocity keeps to the thrown direction.
                    boxCastScaleMultiplier = 1f;
                    _rigidbody.velocity = _direction * _speed;
                }
            }
        }

        private void LateUpdate()
        {
            // True after Throw detaches stuckPoint; FixToPoint takes stuckPoint back as a child,
            // so this runs once per detachment.
            if(stuckPoint.parent != _transform)
            {
                FixToPoint(stuckPoint.parent);
                SetActiveColliders(true);
            }
        }

        private void Setup()
        {
            _rigidbody = GetComponent<Rigidbody>();
            _direction = Vector3.forward;
        }
        
        public void Throw(Vector3 direction, float speed = 1f)
        {
            // Normalized so the velocity set each physics step is speed units per second; a zero
            // vector leaves the object still.
            _direction = direction.normalized;
            _speed = speed;
            stuckPoint.parent = null;
            
            _spinningMoveRoutine = StartCoroutine(SpinnigMoveRoutine(_direction));
        }

        public ThrowingObjectPresenter Clone()
        {
            return Instantiate(this);
        }

        public void FixToPoint(Transform point)
        {
            // Just thrown, the object has nothing to fix to: it only takes stuckPoint back.
            if (point == null)
            {
                stuckPoint.SetParent(_transform);
                return;
            }

            _transform.SetParent(point);

            _transform.localPosition = Vector3.zero;
            _transform.localRotation = Quaternion.identity;

            // Re-parenting stuckPoint last is what makes the LateUpdate check false again.
            stuckPoint.SetParent(_transform);
        }

        public void Utilize()
        {
            Destroy(gameObject);
        }

        private IEnumerator SpinnigMoveRoutine(Vector3 direction)
        {
            // Ends on its own once the field is cleared, which FixedUpdate does on a hit. The
            // first pass runs inside StartCoroutine, before Throw has stored the routine.
            do
            {
                // Random yaw between -150 and 150 degrees every frame.
                rotationPoint.Rotate(0, Random.Range(_throwingStartRotation.x, _throwingStartRotation.y), 0);

                yield return null;
            }
            while (_spinningMoveRoutine != null);
        }

        private void OnCollisionEnter(Collision inputCollision)
        {
            var contacts = new Vector3[inputCollision.contacts.Length];

            for (var i = 0; i < inputCollision.contacts.Length; i++)
                contacts[i] = inputCollision.contacts[i].point;

            HandleCollision(inputCollision.collider, contacts);
        }

        private void HandleCollision(Collider collider, Vector3[] contacts)
        {
            // Once stuck (disabled below), further contacts of the same step are ignored.
            if (!enabled)
                return;

            // Expects at least one contact; contacts[0] throws on an empty array.
            var collisionPoint = contacts.Length > 1 ? (contacts[0] + contacts[1]) * .5f : contacts[0];

            FixToPoint(collider.transform);
            FreezeRigidbody();

            SetActiveColliders(false);

            // Facing is pulled 20% from the reverse of travel toward +Z; thrown along +X this
            // gives (-0.8, 0, 0.2) before normalizing.
            stuckPoint.forward = Vector3.Lerp(-_direction, Vector3.forward, .2f);

            // Stuck, it spins and flies no more; something hittable is hit along the flight.
            _spinningMoveRoutine = null;
            enabled = false;
            collider.GetComponent<IHittable>()?.Hit(_direction, collisionPoint);
        }

        private void FreezeRigidbody()
        {
            if (_rigidbody == null)
                return;

            _rigidbody.velocity = Vector3.zero;
            _rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }

        private void SetActiveColliders(bool value)
        {
            // Only colliders on this GameObject, not on its children.
            var colliders = GetComponents<Collider>();

            foreach (var col in colliders)
                col.enabled = value;
        }
    }
}
