using System.Collections.Generic;
using Game.Services;
using HitMasters3D;
using HitMasters3D.Commands;
using HitMasters3D.Configs;
using HitMasters3D.Input;
using HitMasters3D.Manager;
using HitMasters3D.Model;
using HitMasters3D.Presenter;
using HitMasters3D.Service;
using HitMasters3D.Systems;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations;
using Xunit;

namespace Tests
{
    public class CharacterTests : GameTest
    {
        private PlayerPresenter _player;
        private GameManager _manager;

        public CharacterTests()
        {
            GameManager.HardModePlayerHealth = GameManager.MaxPlayerHealth;
        }

        // A character as the level holds it: animator, ragdoll controller over a static skeleton
        // (MasterController) and a ragdoll skeleton (SlaveController) whose bones are the body parts.
        private static T Character<T>(string name, Vector3 at, int maxHealth, BodyPart.Person person, params (string, BodyPart.Type, Vector3)[] parts) where T : CharacterPresenter
        {
            var root = new GameObject(name);
            root.transform.position = at;
            var animator = root.AddComponent<Animator>();
            var ragdoll = root.AddComponent<ActiveRagdollController>();
            root.GetComponent<Rigidbody>().isKinematic = true;
            var master = Child(root, "StaticSkeleton").AddComponent<MasterController>();
            var slave = Child(root, "Ragdoll").AddComponent<SlaveController>();
            Host.Set(slave, "master", master);
            foreach (var (bone, type, position) in parts)
            {
                Child(master.gameObject, bone).transform.localPosition = position;
                var body = Child(slave.gameObject, bone);
                body.transform.localPosition = position;
                body.AddComponent<Rigidbody>();
                body.AddComponent<SphereCollider>().radius = 0.3f;
                var part = body.AddComponent<BodyPart>();
                part.type = type;
                part.person = person;
            }
            Host.Set(ragdoll, "staticSkeleton", master.transform);
            Host.Set(ragdoll, "ragdollSkeleton", slave.transform);
            Host.Set(ragdoll, "slaveController", slave);
            Host.Set(ragdoll, "_jointsDataForAnimationFollowing", new List<JoitData>());
            Host.Set(ragdoll, "_jointsDataDefault", new List<JoitData>());
            var presenter = root.AddComponent<T>();
            // Knives pass the root capsule (a trigger on Ignore Raycast) and meet the body parts.
            var capsule = root.GetComponent<CapsuleCollider>();
            capsule.isTrigger = true;
            capsule.center = Vector3.up;
            root.layer = 2;
            Host.Set(presenter, "animator", animator);
            Host.Set(presenter, "maxHealth", maxHealth);
            Host.Set(presenter, "_bodyPartToPush", slave.GetComponentInChildren<Rigidbody>());
            return presenter;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static EnemyPresenter Enemy(Transform platform, Vector3 at, string tag)
        {
            var enemy = Character<EnemyPresenter>("Enemy", at, 4, BodyPart.Person.Enemy,
                ("Hips", BodyPart.Type.Hips, new Vector3(0f, 1f, 0f)), ("Head", BodyPart.Type.Head, new Vector3(0f, 1.7f, 0f)),
                ("Arm", BodyPart.Type.Limb, new Vector3(0.5f, 1.4f, 0f)));
            enemy.tag = tag;
            enemy.transform.SetParent(platform, true);
            enemy.gameObject.AddComponent<NavMeshAgent>();
            enemy.gameObject.AddComponent<DamageReceivingSystem>();
            var helper = Child(Child(enemy.gameObject, "AimHelpers"), "HeadAimHelper");
            helper.AddComponent<ParentConstraint>();
            helper.AddComponent<BodyPartAimHelper>();
            var body = Child(enemy.gameObject, "Body");
            body.layer = 2;
            body.AddComponent<CapsuleCollider>().isTrigger = true;
            var hips = enemy.transform.Find("Ragdoll/Hips");
            Host.Set(enemy, "BodyRigidbody", hips.GetComponent<Rigidbody>());
            Host.Set(enemy, "sensitivePart", enemy.transform.Find("Ragdoll/Head"));
            return enemy;
        }

        // The level as the start builds it: services, game manager, touch pad, camera, the player,
        // a platform with its enemies (3 units apart, 10 ahead) and Root, woken as a scene load.
        private EnemyPresenter[] Level(params string[] enemyTags)
        {
            var result = new List<EnemyPresenter>();
            Host.Build(() =>
            {
                new GameObject("Global").AddComponent<Global>();
                _manager = new GameObject("GameManager").AddComponent<GameManager>();
                new GameObject("TouchPad").AddComponent<TouchPad>();
                new GameObject("Camera").AddComponent<CameraPresenter>();
                _player = Character<PlayerPresenter>("Player", Vector3.zero, 10, BodyPart.Person.Character,
                    ("Hips", BodyPart.Type.Body, new Vector3(0f, 1f, 0f)), ("Head", BodyPart.Type.Head, new Vector3(0f, 1.7f, 0f)));
                Child(_player.gameObject, "PlayerCameraTarget").AddComponent<PlayerCameraTargetPresenter>();
                Host.Set(_player, "mountPoint", Child(_player.gameObject, "MountPoint").transform);
                Host.Set(_player, "throwingObject", new ThrowingObjectData());
                var platform = new GameObject("Platform");
                for (int i = 0; i < enemyTags.Length; i++)
                    result.Add(Enemy(platform.transform, new Vector3(3f * i, 0f, 10f), enemyTags[i]));
                platform.AddComponent<PlatformPresenter>();
                Host.Set(new GameObject("Root").AddComponent<Root>(), "playerPresenter", _player);
            });
            Host.Frame();
            return result.ToArray();
        }

        private static BodyPart Part(Component character, string name) => character.transform.Find("Ragdoll/" + name).GetComponent<BodyPart>();

        [Fact]
        public void EnemyHitUntilItDies_DiesOnceRagdollsScoresAndLeavesThePlatform()
        {
            var enemy = Level("Enemy")[0];
            var platform = Object.FindObjectOfType<PlatformPresenter>();
            var head = Part(enemy, "Head");
            int killed = 0;
            enemy.Killed += () => killed++;
            _player.AccessibilityRay.potentialtargets.Add(head.transform);

            head.Hit(Vector3.forward, head.transform.position);
            Host.Frame();
            Assert.Equal(2, enemy.HealthSystem.Health);
            Assert.False(enemy.IsDestroying);
            Assert.False(platform.IsDied);
            Assert.True(head.GetComponent<Rigidbody>().isKinematic);

            Part(enemy, "Hips").Hit(Vector3.forward, head.transform.position);
            Host.Frame();
            Assert.True(enemy.HealthSystem.Dead);
            Assert.True(enemy.IsDestroying);
            Assert.Null(enemy.EnemyStateMachine.CurrentState);
            Assert.Equal(1, killed);
            Assert.Equal(1, _manager.PlayerScore);
            Assert.False(head.GetComponent<Rigidbody>().isKinematic);
            Assert.True(head.OverrideGravity);
            Assert.False(enemy.GetComponent<CapsuleCollider>().enabled);
            Assert.Empty(_player.AccessibilityRay.potentialtargets);
            Assert.True(platform.IsDied);

            head.Hit(Vector3.forward, head.transform.position);
            Host.Frames(3);
            Assert.Equal(1, killed);
            Assert.Equal(1, _manager.PlayerScore);
            Assert.Empty(Errors);
        }

        [Fact]
        public void HealthClampsAtZeroAndRaisesDiedOnce()
        {
            var health = new HealthSystem(5);
            int died = 0;
            health.Died += () => died++;
            health.ApplyDamage(3);
            Assert.True(health.Damaged);
            Assert.Equal(2, health.Health);
            health.ApplyDamage(3);
            health.ApplyDamage(3);
            health.Kill();
            Assert.Equal(0, health.Health);
            Assert.True(health.Dead);
            Assert.Equal(1, died);
        }

        [Fact]
        public void OnlyHeadHipsPelvisAndChestHurtAnEnemy_AndABotCarNoDriverTakesNoDamage()
        {
            var enemies = Level("Enemy", "BotCarNoDriver");
            Part(enemies[0], "Arm").Hit(Vector3.forward, Vector3.zero);
            Assert.Equal(4, enemies[0].HealthSystem.Health);

            Part(enemies[1], "Head").Hit(Vector3.forward, Vector3.zero);
            Assert.False(enemies[1].HitController.enabled);
            Assert.Equal(4, enemies[1].HealthSystem.Health);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AHostageHitCosts4HealthAndPlaysTheHitEffect()
        {
            var vfx = new GameObject("Hit").AddComponent<ParticleSystem>();
            Context.Register(new VFXSystem(vfx, null));
            HostagePresenter hostage = null;
            Host.Build(() => hostage = Character<HostagePresenter>("Hostage", Vector3.zero, 8, BodyPart.Person.Hostage, ("Hips", BodyPart.Type.Limb, Vector3.up)));
            hostage.Init(new GameObject("Player").AddComponent<PlayerPresenter>());
            Host.Frame();

            Part(hostage, "Hips").Hit(Vector3.forward, new Vector3(0f, 1f, -1f));
            Assert.Equal(4, hostage.HealthSystem.Health);
            Assert.Equal(new Vector3(0f, 1f, -1f), vfx.transform.position);
            Assert.Equal(1, vfx.playCount);
            Part(hostage, "Hips").Hit(Vector3.forward, Vector3.zero);
            Assert.True(hostage.HealthSystem.Dead);
            Assert.False(hostage.transform.Find("Ragdoll/Hips").GetComponent<Rigidbody>().isKinematic);
            Assert.Empty(Errors);
        }

        [Theory]
        [InlineData(200f, 30000f)]
        [InlineData(350f, 50000f)]
        [InlineData(351f, 80000f)]
        public void AnExplosionPushesByMassBandAndKills_AFallenEnemyIsRemoved(float mass, float force)
        {
            var enemy = Level("Enemy")[0];
            enemy.BodyRigidbody.mass = mass;
            _manager.AppearingEnemyGenerator.Enemies.Add(enemy);

            enemy.Response(Vector3.right);
            Host.Frame(Time.fixedDeltaTime);
            Assert.True(enemy.IsDestroying);
            Assert.Equal(1, _manager.PlayerScore);
            Assert.Equal(force / mass * Time.fixedDeltaTime, enemy.BodyRigidbody.velocity.x, 3);
            enemy.Response(Vector3.right);
            Assert.Equal(1, _manager.PlayerScore);

            enemy.transform.position = new Vector3(0f, -1.9f, 10f);
            Host.Frame();
            Assert.True(enemy);
            enemy.transform.position = new Vector3(0f, -2f, 10f);
            Host.Frame();
            Assert.False(enemy);
            Assert.Empty(_manager.AppearingEnemyGenerator.Enemies);
            Assert.Empty(Errors);
        }

        // The attack clip: its key, at the clip's end, is the enemy's strike (an animation event in
        // the game). Longer than the 1 s a struck player lies as a ragdoll.
        private class AttackKey : StateMachineBehaviour
        {
            public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) =>
                animator.GetComponent<EnemyPresenter>().OnAttackAnimationSpecificKey();
        }

        [Fact]
        public void AnActivatedEnemyChasesAttacksAndStrikesThePlayerDownToZero()
        {
            var enemy = Level("Enemy")[0];
            enemy.Animator.AddState("AttackState", 1.2f, ScriptableObject.CreateInstance<AttackKey>());
            var machine = enemy.EnemyStateMachine;
            int changes = 0, kills = 0;
            machine.StateChanging += () => changes++;
            Context.GetService<IEventProvider>().Subscribe<OnPlayerKilledEvent>(() => kills++);
            _player.AccessibilityRay.potentialtargets.Add(Part(enemy, "Head").transform);
            Host.Frames(10);
            Assert.IsType<IdleState>(machine.CurrentState);
            Assert.False(enemy.Acceptable);
            Assert.Equal(new Vector3(0f, 0f, 10f), enemy.transform.position);

            enemy.Activate();
            Assert.IsType<ChaseState>(machine.CurrentState);
            Assert.Equal(2, changes);
            Assert.True(enemy.Acceptable && enemy.Activated);
            Assert.False(enemy.GetComponentInChildren<ParentConstraint>().constraintActive);
            Assert.Empty(_player.AccessibilityRay.potentialtargets);

            Assert.True(Host.RunUntil(() => machine.CurrentState is AttackState, 300));
            Assert.True(enemy.transform.position.z <= ChaseState.AttackDistance);
            Assert.Equal(3, changes);
            var hips = Part(_player, "Hips").GetComponent<Rigidbody>();
            // The stand-in has no floor: the struck player's parts are held where the ground would.
            foreach (var part in _player.GetComponentsInChildren<BodyPart>())
                part.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;

            // Both player parts lie in the strike's sphere: 20 damage each.
            Assert.True(Host.RunUntil(() => GameManager.HardModePlayerHealth < GameManager.MaxPlayerHealth, 120));
            Assert.Equal(60f, GameManager.HardModePlayerHealth);
            Assert.False(_player.IsDead);
            Assert.False(hips.isKinematic);
            Assert.IsType<AttackState>(machine.CurrentState);
            Assert.Equal(5, changes);
            Assert.True(Host.RunUntil(() => hips.isKinematic, 70));

            Assert.True(Host.RunUntil(() => _player.IsDead, 300));
            Assert.Equal(-20f, GameManager.HardModePlayerHealth);
            Assert.Equal(1, kills);
            Assert.False(hips.isKinematic);
            Assert.NotEqual(Vector3.zero, Object.FindObjectOfType<CameraPresenter>().transform.localPosition);
            Assert.False(Object.FindObjectOfType<PlayerInputRouter>().enabled);
            Assert.True(Global.Instance.Config.IsPlayerFailState);
            Assert.Empty(Errors);
        }
    }
}
