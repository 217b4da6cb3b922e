/*
 * Builds in code the level side of the scenes: the thrown knife, the weapon items, the levels
 * config, characters with a static and a ragdoll skeleton, the player, enemies, the player's path,
 * platforms and whole stages. RegisterGameAssets runs while assets are registered, before any
 * scene is built, so KnifePrefab exists when Player hands it to a new player. BuildLevel runs as
 * each stage scene's builder. It wires the player, the platforms and a PlatformsManager together
 * through named fields set with Host.Set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using Controller.Player;
using HitMasters3D;
using HitMasters3D.Model;
using HitMasters3D.Presenter;
using HitMasters3D.Systems;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations;

namespace Example
{
    /// <summary>
    /// An animation event as a clip holds it: when the state's clip ends, the named method of the
    /// animated object's scripts is called.
    /// </summary>
    public class AnimationEventKey : StateMachineBehaviour
    {
        public string function;

        /// <summary>
        /// On leaving the state, every script on the animator's object that has an instance method
        /// named function, public or not, gets it called with no arguments. Scripts without it are
        /// skipped, and several matching scripts are each called.
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            foreach (var script in animator.GetComponents<MonoBehaviour>())
                script.GetType().GetMethod(function, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        }
    }

    public static partial class Scenes
    {
        /// <summary>
        /// Set by RegisterGameAssets and read by Player, so asset registration must come before any
        /// level is built.
        /// </summary>
        public static ThrowingObjectPresenter KnifePrefab;
        /// <summary>
        /// Handed to ItemsManager when the boot scene is built. Only Knife starts unlocked, and the
        /// shop session in Program scans unlocks in this order.
        /// </summary>
        public static WeaponItemData[] WeaponItems;

        private static void RegisterGameAssets()
        {
            KnifePrefab = Knife();
            // Three commons (Knife, Axe, Shuriken), one rare and three epics; Knife and AK47 use
            // their own item subtypes.
            WeaponItems = new WeaponItemData[]
            {
                Item<Knife>("Knife", WeaponItemData.RarityType.Common, unlocked: true),
                Item<WeaponItemData>("Axe", WeaponItemData.RarityType.Common),
                Item<WeaponItemData>("Shuriken", WeaponItemData.RarityType.Common),
                Item<WeaponItemData>("Spear", WeaponItemData.RarityType.Rare),
                Item<AK47>("AK47", WeaponItemData.RarityType.Epic),
                Item<WeaponItemData>("Katana", WeaponItemData.RarityType.Epic),
                Item<WeaponItemData>("Crossbow", WeaponItemData.RarityType.Epic),
            };
        }

        private static WeaponItemData Item<T>(string name, WeaponItemData.RarityType rarity, bool unlocked = false) where T : WeaponItemData
        {
            // The asset is created as T, so subtypes such as Knife keep their own type while the
            // list holds them as WeaponItemData.
            var item = Asset<T>(name);
            item.rarityType = rarity;
            item.unlocked = unlocked;
            // Sprites are named after the item, and the silhouette adds a _Silhouette suffix.
            item.originalSprite = new Sprite(name);
            item.silhouetteSprite = new Sprite(name + "_Silhouette");
            return item;
        }

        private static LevelsConfigData LevelsConfig()
        {
            var levels = new List<LevelData>();
            // Four levels numbered 1 to 4, one for each Stage scene registered in Register.
            for (int number = 1; number <= 4; number++)
            {
                var level = Asset<LevelData>("Level_" + number);
                level.levelNum = number;
                levels.Add(level);
            }
            return new LevelsConfigData { levelsData = levels };
        }

        /// <summary>
        /// The thrown knife: a rigidbody without gravity, a small box, stuckPoint and rotationPoint.
        /// </summary>
        public static ThrowingObjectPresenter Knife()
        {
            var knife = Host.Prefab("Knife");
            // Without gravity, the knife keeps its launch line instead of dropping.
            knife.AddComponent<Rigidbody>().useGravity = false;
            knife.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            var stuck = Child(knife, "stuckPoint");
            // rotationPoint hangs under stuckPoint, which hangs under the knife root.
            var rotation = Child(stuck, "rotationPoint");
            var presenter = knife.AddComponent<ThrowingObjectPresenter>();
            Host.Set(presenter, "stuckPoint", stuck.transform);
            Host.Set(presenter, "rotationPoint", rotation.transform);
            return presenter;
        }

        /// <summary>
        /// A character: animator, an active ragdoll over a static skeleton (MasterController) and a
        /// ragdoll skeleton (SlaveController) whose bones are the body parts. The root capsule is a
        /// trigger on the Ignore Raycast layer, so thrown objects meet the body parts.
        /// </summary>
        public static T Character<T>(string name, Vector3 at, int maxHealth, BodyPart.Person person, params (string bone, BodyPart.Type type, Vector3 position)[] parts) where T : CharacterPresenter
        {
            var root = new GameObject(name);
            root.transform.position = at;
            var animator = root.AddComponent<Animator>();
            var ragdoll = root.AddComponent<ActiveRagdollController>();
            // The root Rigidbody is not added in this method; it is read after
            // ActiveRagdollController is added, and made kinematic so physics does not move the
            // root.
            root.GetComponent<Rigidbody>().isKinematic = true;
            var master = Child(root, "StaticSkeleton").AddComponent<MasterController>();
            var slave = Child(root, "Ragdoll").AddComponent<SlaveController>();
            Host.Set(slave, "master", master);
            // Each bone is built twice under the same name and local position. The static skeleton
            // gets an empty transform. The ragdoll gets a body with its own Rigidbody, a 0.3
            // sphere collider and a BodyPart tagged with the part type and person.
            foreach (var (bone, type, position) in parts)
            {
                Child(master, bone).transform.localPosition = position;
                var body = Child(slave, bone);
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
            // Both joint lists start empty rather than unset.
            Host.Set(ragdoll, "_jointsDataForAnimationFollowing", new List<JoitData>());
            Host.Set(ragdoll, "_jointsDataDefault", new List<JoitData>());
            var presenter = root.AddComponent<T>();
            // The capsule is likewise read, not added; as a trigger centred one unit up, it does
            // not stop the knife.
            var capsule = root.GetComponent<CapsuleCollider>();
            capsule.isTrigger = true;
            capsule.center = Vector3.up;
            root.layer = 2;
            Host.Set(presenter, "animator", animator);
            Host.Set(presenter, "maxHealth", maxHealth);
            // _bodyPartToPush gets the first Rigidbody found searching the ragdoll object and its
            // children in hierarchy order.
            Host.Set(presenter, "_bodyPartToPush", slave.GetComponentInChildren<Rigidbody>());
            return presenter;
        }

        public static PlayerPresenter Player(Vector3 at, CinemachinePath path = null)
        {
            // Player: health 10, with Hips as a Body part at height 1 and Head at 1.7.
            var player = Character<PlayerPresenter>("Player", at, 10, BodyPart.Person.Character,
                ("Hips", BodyPart.Type.Body, new Vector3(0f, 1f, 0f)), ("Head", BodyPart.Type.Head, new Vector3(0f, 1.7f, 0f)));
            // The stand-in has no floor: the player's parts are held where the ground would hold them.
            foreach (var body in player.GetComponentsInChildren<Rigidbody>())
                if (body.GetComponent<BodyPart>() != null)
                    body.constraints = RigidbodyConstraints.FreezePosition;
            Child(player, "PlayerCameraTarget").AddComponent<PlayerCameraTargetPresenter>();
            var mount = Child(player, "MountPoint");
            // The knife mount sits 0.3 to the side, 1.5 up and 0.5 ahead of the player's origin.
            mount.transform.localPosition = new Vector3(0.3f, 1.5f, 0.5f);
            Host.Set(player, "mountPoint", mount.transform);
            // Program's AimAt reads cameraFarFlipPlane from this field as its aim depth; here it
            // is 60, with a speed of 20 and a reload rate of 0.3.
            Host.Set(player, "throwingObject", new ThrowingObjectData { throwingObject = KnifePrefab, movementSpeed = 20f, rotationSpeed = 720f, cameraFarFlipPlane = 60f, reloadingRate = 0.3f });
            // Movement is added only when a path is given; BuildLevel always passes one.
            if (path != null)
                Host.Set(player.gameObject.AddComponent<Movement>(), "path", path);
            return player;
        }

        /// <summary>
        /// An enemy tagged "Enemy": hips, head and an arm, its aim helpers, its body capsule, an
        /// agent, and the attack clip whose key is the strike.
        /// </summary>
        public static EnemyPresenter Enemy(Transform platform, Vector3 at, int maxHealth = 4)
        {
            // Enemies have three parts: Hips, Head, and an Arm counted as a Limb, set 0.5 to the
            // side.
            var enemy = Character<EnemyPresenter>("Enemy", at, maxHealth, BodyPart.Person.Enemy,
                ("Hips", BodyPart.Type.Hips, new Vector3(0f, 1f, 0f)), ("Head", BodyPart.Type.Head, new Vector3(0f, 1.7f, 0f)),
                ("Arm", BodyPart.Type.Limb, new Vector3(0.5f, 1.4f, 0f)));
            enemy.tag = "Enemy";
            // Parenting keeps the world position, so at is a world point and the enemy ends up
            // offset from the platform by at minus the platform's position.
            enemy.transform.SetParent(platform, true);
            // Turned 180 degrees about y so it faces -z, toward the player, who starts at the
            // origin before every platform's z.
            enemy.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            enemy.gameObject.AddComponent<NavMeshAgent>();
            enemy.gameObject.AddComponent<DamageReceivingSystem>();
            var helper = Child(Child(enemy, "AimHelpers"), "HeadAimHelper");
            helper.AddComponent<ParentConstraint>();
            helper.AddComponent<BodyPartAimHelper>();
            var body = Child(enemy, "Body");
            body.layer = 2;
            body.AddComponent<CapsuleCollider>().isTrigger = true;
            // Found by path, so this relies on the Hips and Head bones that Character builds under
            // Ragdoll.
            Host.Set(enemy, "BodyRigidbody", enemy.transform.Find("Ragdoll/Hips").GetComponent<Rigidbody>());
            Host.Set(enemy, "sensitivePart", enemy.transform.Find("Ragdoll/Head"));
            var strike = ScriptableObject.CreateInstance<AnimationEventKey>();
            strike.function = nameof(EnemyPresenter.OnAttackAnimationSpecificKey);
            // The end of the attack state calls OnAttackAnimationSpecificKey on the enemy's
            // scripts through the key; 1.2 is passed to AddState as given.
            enemy.GetComponent<Animator>().AddState(nameof(EnemyAnimationState.AttackState), 1.2f, strike);
            return enemy;
        }

        /// <summary>
        /// The player's path: straight ahead along z, stopping at each given z.
        /// </summary>
        public static CinemachinePath Path(float end, params float[] stops)
        {
            var info = new GameObject("Path").AddComponent<WayPointsCinemachinePathExtraInfo>();
            var points = new List<PathWayPointInfo>();
            // The waypoints are 0, then the stops in the order given, then end; every one except 0
            // and end is a stop. Path(40, 4, 20) gives z 0, 4, 20 and 40, with stops at 4 and 20.
            // A stop equal to 0 or end would not be marked.
            var zs = new List<float> { 0f };
            zs.AddRange(stops);
            zs.Add(end);
            foreach (var z in zs)
                points.Add(new PathWayPointInfo(new CinemachinePath.Waypoint { position = new Vector3(0f, 0f, z) }) { stop = z != 0f && z != end, speedMultiplier = 1f });
            var path = info.GetComponent<CinemachinePath>();
            // The path's waypoints and the extra info's displayList are filled from the same list,
            // so they line up index for index.
            path.m_Waypoints = points.ConvertAll(point => point.waypoint).ToArray();
            Host.Set(info, "displayList", points);
            return path;
        }

        /// <summary>
        /// A platform with its enemies; not under the platforms manager, which moves itself ahead
        /// of the player.
        /// </summary>
        public static PlatformPresenter Platform(float z, int money, params float[] enemiesX)
        {
            var platform = new GameObject("Platform").AddComponent<PlatformPresenter>();
            platform.transform.position = new Vector3(0f, 0f, z);
            // Each platform is 10 long and pays the given money.
            Host.Set(platform, "money", money);
            Host.Set(platform, "length", 10);
            foreach (var x in enemiesX)
                Enemy(platform.transform, new Vector3(x, 0f, z)).name = $"Enemy at ({x}, {z})";
            return platform;
        }

        /// <summary>
        /// A level: the player runs along its path to two platforms of enemies (a barrel beside
        /// the first, a hostage beside the second); from the second stage on, one strong enemy
        /// waits close to the player.
        /// </summary>
        private static void BuildLevel(int stage)
        {
            // The player runs to z 40, stopping at 4 and 20.
            var player = Player(Vector3.zero, Path(40f, 4f, 20f));
            var manager = new GameObject("PlatformsManager").AddComponent<PlatformsManager>();
            var platforms = new List<PlatformPresenter>();
            if (stage == 1)
            {
                // Stage 1 has two platforms. The first is at z 12, pays 50, has enemies at x -1.5
                // and 1.5, and has a barrel at world (4, 0.5, 12). The second is at z 28, pays 100
                // and has one enemy. A hostage with health 4 stands at (4, 0, 30).
                platforms.Add(Platform(12f, 50, -1.5f, 1.5f));
                var barrel = Child(platforms[0], "Barrel", typeof(BoxCollider), typeof(BarrelPresenter));
                barrel.transform.localPosition = new Vector3(4f, 0.5f, 0f);
                platforms.Add(Platform(28f, 100, 0f));
                // A hostage waits beside the second platform.
                Character<HostagePresenter>("Hostage", new Vector3(4f, 0f, 30f), 4, BodyPart.Person.Hostage,
                    ("Body", BodyPart.Type.Body, new Vector3(0f, 1f, 0f)), ("Head", BodyPart.Type.Head, new Vector3(0f, 1.7f, 0f)))
                    .gameObject.AddComponent<NavMeshAgent>();
            }
            else
                platforms.Add(Platform(6f, 50, 0f));
            // From stage 2 on there is one platform at z 6, and its only enemy's health cap is
            // raised from 4 to 40 after it is built.
            if (stage > 1)
                Host.Set(platforms[0].GetComponentInChildren<EnemyPresenter>(), "maxHealth", 40);
            // The manager and a Root object receive the platforms and the player through their
            // fields; platformsTestInEditor is left empty.
            Host.Set(manager, "platforms", platforms);
            Host.Set(manager, "platformsTestInEditor", new List<PlatformPresenter>());
            Host.Set(manager, "playerPresenter", player);
            Host.Set(new GameObject("Root").AddComponent<Root>(), "playerPresenter", player);
        }
    }
}
