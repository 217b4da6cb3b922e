/*
 * Tests characters inside a built level: Level creates the services, game manager, touch pad,
 * camera, player, a platform of enemies and Root through Host.Build, then runs one frame. The
 * tests hit body parts, set off explosions and drive the enemy state machine. They then check
 * health, ragdoll physics, score, platform death and the player's fail state. HardModePlayerHealth
 * is static and shared by all of these, so it is reset for every test.
 */
using System.Collections.Generic;
using Example;
using Game.Services;
using HitMasters3D.Commands;
using HitMasters3D.Configs;
using HitMasters3D.Input;
using HitMasters3D.Manager;
using HitMasters3D.Presenter;
using HitMasters3D.Service;
using HitMasters3D.Systems;
using UnityEngine;
using UnityEngine.Animations;
using Xunit;

namespace Tests
{
    public class CharacterTests : GameTest
    {
        private PlayerPresenter _player;
        private GameManager _manager;

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test. Without it,
        /// damage done in one test would carry over into the next.
        /// </summary>
        public CharacterTests()
        {
            GameManager.HardModePlayerHealth = GameManager.MaxPlayerHealth;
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
                _player = Scenes.Player(Vector3.zero);
                var platform = new GameObject("Platform");
                for (int i = 0; i < enemyTags.Length; i++)
                {
                    result.Add(Scenes.Enemy(platform.transform, new Vector3(3f * i, 0f, 10f)));
                    // The tag decides how hits are treated; the BotCarNoDriver tag in a later test
                    // turns damage off.
                    result[i].tag = enemyTags[i];
                }
                platform.AddComponent<PlatformPresenter>();
                // Root's private playerPresenter is set by reflection, as the scene would have it
                // serialized.
                Host.Set(new GameObject("Root").AddComponent<Root>(), "playerPresenter", _player);
            });
            // One frame after the build lets the start-up code run before the test acts.
            Host.Frame();
            return result.ToArray();
        }

        /// <summary>
        /// Finds the named bone under the character's Ragdoll child. A missing name makes Find
        /// return null, which fails here with a null reference.
        /// </summary>
        private static BodyPart Part(Component character, string name) => character.transform.Find("Ragdoll/" + name).GetComponent<BodyPart>();

        [Fact]
        public void EnemyHitUntilItDies_DiesOnceRagdollsScoresAndLeavesThePlatform()
        {
            var enemy = Level("Enemy")[0];
            var platform = Object.FindObjectOfType<PlatformPresenter>();
            var head = Part(enemy, "Head");
            int killed = 0;
            enemy.Killed += () => killed++;
            // The head is listed as a target so the test can check that death removes it.
            _player.AccessibilityRay.potentialtargets.Add(head.transform);

            // Health starts at 4 (an arm hit leaves it there in a later test), so this head hit
            // costs 2, and the hips hit below finishes the enemy.
            head.Hit(Vector3.forward, head.transform.position);
            Host.Frame();
            Assert.Equal(2, enemy.HealthSystem.Health);
            Assert.False(enemy.IsDestroying);
            Assert.False(platform.IsDied);
            // Ragdoll bodies stay kinematic while the enemy lives; on death they turn dynamic and
            // get their gravity override.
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

            // A hit on the dead enemy is ignored: after three more frames, the kill count and the
            // score are still 1.
            head.Hit(Vector3.forward, head.transform.position);
            Host.Frames(3);
            Assert.Equal(1, killed);
            Assert.Equal(1, _manager.PlayerScore);
            Assert.Empty(Errors);
        }

        [Fact]
        public void HealthClampsAtZeroAndRaisesDiedOnce()
        {
            // Health 5: damage 3 leaves 2, and two more hits of 3 plus Kill clamp it at 0, with
            // Died raised only once.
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
            // Arm hits do no damage, so health stays at its start of 4.
            Part(enemies[0], "Arm").Hit(Vector3.forward, Vector3.zero);
            Assert.Equal(4, enemies[0].HealthSystem.Health);

            // The enemy tagged BotCarNoDriver has its HitController off and keeps 4 health even
            // after a head hit.
            Part(enemies[1], "Head").Hit(Vector3.forward, Vector3.zero);
            Assert.False(enemies[1].HitController.enabled);
            Assert.Equal(4, enemies[1].HealthSystem.Health);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AHostageHitCosts4HealthAndPlaysTheHitEffect()
        {
            var vfx = new GameObject("Hit").AddComponent<ParticleSystem>();
            // The hit effect goes through a registered VFXSystem around this particle system,
            // whose position and playCount the test reads.
            Context.Register(new VFXSystem(vfx));
            HostagePresenter hostage = null;
            // A lone hostage with 8 health and only a Hips limb, then given a fresh player through
            // Init.
            Host.Build(() => hostage = Scenes.Character<HostagePresenter>("Hostage", Vector3.zero, 8, BodyPart.Person.Hostage, ("Hips", BodyPart.Type.Limb, Vector3.up)));
            hostage.Init(new GameObject("Player").AddComponent<PlayerPresenter>());
            Host.Frame();

            // A hostage hit costs 4, so 8 drops to 4; the effect moves to the hit point and plays
            // once, and the second hit kills.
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
            // One fixed step gives a velocity of force / mass × fixedDeltaTime, for example 30000
            // / 200 × 0.02 = 3 along x.
            Host.Frame(Time.fixedDeltaTime);
            Assert.True(enemy.IsDestroying);
            Assert.Equal(1, _manager.PlayerScore);
            Assert.Equal(force / mass * Time.fixedDeltaTime, enemy.BodyRigidbody.velocity.x, 3);
            // A second explosion on an enemy that is already dying scores nothing.
            enemy.Response(Vector3.right);
            Assert.Equal(1, _manager.PlayerScore);

            // At y -1.9 the enemy survives and at -2 it is destroyed and leaves the generator's
            // list. The bool checks use Unity's destroyed-object test.
            enemy.transform.position = new Vector3(0f, -1.9f, 10f);
            Host.Frame();
            Assert.True(enemy);
            enemy.transform.position = new Vector3(0f, -2f, 10f);
            Host.Frame();
            Assert.False(enemy);
            Assert.Empty(_manager.AppearingEnemyGenerator.Enemies);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AnActivatedEnemyChasesAttacksAndStrikesThePlayerDownToZero()
        {
            var enemy = Level("Enemy")[0];
            var machine = enemy.EnemyStateMachine;
            int changes = 0, kills = 0;
            machine.StateChanging += () => changes++;
            Context.GetService<IEventProvider>().Subscribe<OnPlayerKilledEvent>(() => kills++);
            _player.AccessibilityRay.potentialtargets.Add(Part(enemy, "Head").transform);
            // Ten frames leave an enemy that was never activated idle, not acceptable and still at
            // its spawn point (0,0,10).
            Host.Frames(10);
            Assert.IsType<IdleState>(machine.CurrentState);
            Assert.False(enemy.Acceptable);
            Assert.Equal(new Vector3(0f, 0f, 10f), enemy.transform.position);

            enemy.Activate();
            Assert.IsType<ChaseState>(machine.CurrentState);
            // Activation raises StateChanging twice on its way to ChaseState, frees the
            // ParentConstraint and takes the head out of the player's targets.
            Assert.Equal(2, changes);
            Assert.True(enemy.Acceptable && enemy.Activated);
            Assert.False(enemy.GetComponentInChildren<ParentConstraint>().constraintActive);
            Assert.Empty(_player.AccessibilityRay.potentialtargets);

            // The enemy gets up to 300 frames to close in to AttackDistance, which is one more
            // state change.
            Assert.True(Host.RunUntil(() => machine.CurrentState is AttackState, 300));
            Assert.True(enemy.transform.position.z <= ChaseState.AttackDistance);
            Assert.Equal(3, changes);
            var hips = Part(_player, "Hips").GetComponent<Rigidbody>();

            // Both player parts lie in the strike's sphere: the strike costs 20 once.
            Assert.True(Host.RunUntil(() => GameManager.HardModePlayerHealth < GameManager.MaxPlayerHealth, 120));
            // One strike of 20 leaves 80, so the maximum health is 100.
            Assert.Equal(80f, GameManager.HardModePlayerHealth);
            Assert.False(_player.IsDead);
            Assert.False(hips.isKinematic);
            Assert.IsType<AttackState>(machine.CurrentState);
            // Two more changes happen inside the attack. The player's hips go dynamic when struck
            // and must turn kinematic again within 70 frames.
            Assert.Equal(5, changes);
            Assert.True(Host.RunUntil(() => hips.isKinematic, 70));

            // Strikes go on until health reaches 0: the kill event fires once, the camera leaves
            // its rest position, input is disabled and the config shows the fail state.
            Assert.True(Host.RunUntil(() => _player.IsDead, 300));
            Assert.Equal(0f, GameManager.HardModePlayerHealth);
            Assert.Equal(1, kills);
            Assert.False(hips.isKinematic);
            Assert.NotEqual(Vector3.zero, Object.FindObjectOfType<CameraPresenter>().transform.localPosition);
            Assert.False(Object.FindObjectOfType<PlayerInputRouter>().enabled);
            Assert.True(Global.Instance.Config.IsPlayerFailState);
            Assert.Empty(Errors);
        }
    }
}
