/*
 * Drives the level's platforms every frame. It counts live and reachable targets, retires dead
 * platforms and credits their money, picks the nearest platform as active, and moves its own
 * transform ahead of the player. _passedPlatforms holds the platforms not yet paid for. A platform
 * leaves it either in ClearActiveOrNextPlatformTargets or in Update, whose Contains check skips
 * platforms already paid for. The static counters and FirstTarget are rebuilt in Update for other
 * code to read. Outside play mode, Update instead lays the platforms out in a row in front of the
 * player.
 */
using HitMasters3D.Manager;
using HitMasters3D.Presenter;
using Timers;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class PlatformsManager : MonoBehaviour, ITickable
{
    /// <summary>
    /// Points to whichever instance ran DoAwake last.
    /// </summary>
    public static PlatformsManager Instance;
    public static event Action PlatformCleared;
    public static event Action ActivePlatformTargetsListChanged;
    /// <summary>
    /// Rebuilt each play-mode frame as the subset of TargetsAmount whose z lies more than 2 units
    /// behind the player.
    /// </summary>
    public static int AcceptableTargetsAmount { get; private set; }
    public static int TargetsAmount { get; private set; }
    /// <summary>
    /// After each Update, holds the first target of the last platform, active in hierarchy, that
    /// has targets. It is unchanged if there is none.
    /// </summary>
    public static IPlatformTarget FirstTarget { get; private set; }

    /// <summary>
    /// Order matters: UpdateInEditMode lays platforms out along z in this order.
    /// </summary>
    [SerializeField] private List<PlatformPresenter> platforms;
    [SerializeField] private List<PlatformPresenter> platformsTestInEditor;
    [SerializeField] private PlayerPresenter playerPresenter;

    private List<PlatformPresenter> _passedPlatforms;
    /// <summary>
    /// Kept across frames. It is replaced only by a strictly nearer platform within 100 units, and
    /// set to null when it dies.
    /// </summary>
    public PlatformPresenter ActivePlatform { get; private set; }

    /// <summary>
    /// Every platform has died and been paid.
    /// </summary>
    public bool IsCleared => _passedPlatforms != null && _passedPlatforms.Count == 0;

    /// <summary>
    /// Runs when the component is reset in the editor. It rebuilds all lists from direct children
    /// carrying a PlatformPresenter.
    /// </summary>
    private void Reset()
    {
        playerPresenter = FindObjectOfType<PlayerPresenter>();
        platforms = new List<PlatformPresenter>();
        platformsTestInEditor = new List<PlatformPresenter>();
        _passedPlatforms = new List<PlatformPresenter>();
        PlatformPresenter child;
        for (int i = 0; i < transform.childCount; i++)
        {
            child = transform.GetChild(i).GetComponent<PlatformPresenter>();
            if (child == null)
            {
                continue;
            }
            child.CustomStart();
            platforms.Add(child);
            platformsTestInEditor.Add(child);
            _passedPlatforms.Add(child);
        }
    }

    private void Awake()
    {
        DoAwake();
    }

    private void DoAwake()
    {
        Instance = this;
        TargetsAmount = 0;
        // A separate list, so removing paid platforms never shrinks platforms.
        _passedPlatforms = new List<PlatformPresenter>();
        foreach (var platform in platforms)
        {
            _passedPlatforms.Add(platform);
        }
    }

    private void OnEnable()
    {
        // With ExecuteInEditMode this subscription is also live in the editor.
        PlatformPresenter.TargetsListChanged += OnPlatformTargetsListChanged;
    }

    private void OnDisable()
    {
        PlatformPresenter.TargetsListChanged -= OnPlatformTargetsListChanged;
    }

    private void Start()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        // Only platforms active at start get CustomStart.
        foreach (var platform in platforms)
        {
            if (platform.gameObject.activeSelf)
            {
                platform.CustomStart();
            }
        }
        ProvideTargetsToCamera();
    }

    public void ActivatePlatforms()
    {
        foreach (var platform in platforms)
        {
            platform.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// If there is no active platform, at least one unpaid platform must remain, or indexing [0]
    /// throws.
    /// </summary>
    public void ClearActiveOrNextPlatformTargets()
    {
        var platform = ActivePlatform;
        if (platform == null)
        {
            platform = _passedPlatforms[0];
        }
        PlayerStats.AddMoney(platform.CurrentMoney);
        // Paid here, so the platform leaves the list Update pays from.
        _passedPlatforms.Remove(platform);
        platform.CustomClear();
        // Re-registers camera targets from the remaining unpaid platforms only.
        ProvideTargetsToCamera();
    }

    private void Update()
    {
        if (!Application.isPlaying)
        {
            UpdateInEditMode();
            return;
        }

        bool toUpdate = false;
        TargetsAmount = 0;
        AcceptableTargetsAmount = 0;
        for (int i = 0; i < platforms.Count; i++)
        {
            var platform = platforms[i];

            // Inactive platforms keep their counts from the last frame they were active.
            if (platform.gameObject.activeInHierarchy == false)
            {
                continue;
            }

            platform.TargetsAmount = 0;
            platform.AcceptableTargetsAmount = 0;

            for (int g = 0; g < platform.Targets.Count; g++)
            {
                var target = platform.Targets[g];


                // Because && binds tighter than ||, a targeted target counts as alive
                // unconditionally. Any other target must not be destroying, must have a transform,
                // and must lie below player y+20 and above player z-8.
                bool isAlive =
                    target.IsTargeted || target.IsDestroying == false &&
                    target.Transform != null &&
                    (target as Component).gameObject != null &&
                    target.Transform.position.y < playerPresenter.gameObject.transform.position.y + 20f &&
                    target.Transform.position.z > playerPresenter.gameObject.transform.position.z - 8f
                    ;

                if (isAlive)
                {
                    platform.TargetsAmount++;
                    TargetsAmount++;


                    // Example: with the player at z=10, a target at z=3 is alive (3 > 2) but not
                    // acceptable (needs z > 8).
                    bool isAcceptable = target.Transform != null && target.Transform.position.z > playerPresenter.gameObject.transform.position.z - 2f;
                    if (isAcceptable)
                    {
                        platform.AcceptableTargetsAmount++;
                        AcceptableTargetsAmount++;
                    }
                }
            }

            // Run for each platform in order, so with several active platforms this can switch
            // more than once per frame.
            var isNewFirstTargetExist = platform.Targets.Count > 0 && platform.Targets[0] != FirstTarget;
            if (isNewFirstTargetExist)
            {
                FirstTarget = platform.Targets[0];
                toUpdate = true;
            }



            // Deactivating a dead platform makes later frames skip it, so this block runs once per
            // death.
            bool isPlatformDead = platform.IsDied;
            if (isPlatformDead)
            {
                platform.gameObject.SetActive(false);
                if (ActivePlatform == platform)
                {
                    ActivePlatform = null;
                    PlatformCleared?.Invoke();
                }
                if (_passedPlatforms.Contains(platform))
                {
                    _passedPlatforms.Remove(platform);
                    PlayerStats.AddMoney(platform.CurrentMoney);
                }
                ProvideTargetsToCamera();
            }
        }

        // Destroyed Unity objects compare equal to null, so destroyed platforms drop out here.
        _passedPlatforms.RemoveAll(p => p == null);

        // Set only when this loop assigns ActivePlatform. Otherwise it stays 0 and the z below
        // parks the manager at -10000.
        int activePlatformNumber = 0;
        for (int i = 0; i < _passedPlatforms.Count; i++)
        {

            var platform = _passedPlatforms[i];
            if (platform == null || platform.IsDied || platform.gameObject.activeSelf == false)
            {
                continue;
            }
            // Number is the truncated distance to the player, e.g. 37.8 becomes 37, not a list
            // index.
            var platformNumber = (int) Vector3.Distance(GameManager.PlayerTransform.position, platform.transform.position);

            if (platform.Number != platformNumber)
            {
                platform.Number = platformNumber;
            }

            // Example: Numbers 40 and 85 with no active platform: the 40 one is picked, and 85
            // fails the "nearer than" test.
            bool isNewActivePlatform = platformNumber < 100;
            if (isNewActivePlatform &&
                (ActivePlatform == null || Mathf.Abs(ActivePlatform.Number) > Mathf.Abs(platform.Number))
            )
            {
                ActivePlatform = platform;
                activePlatformNumber = Mathf.Abs(ActivePlatform.Number);

            }
        }

        // Once the level has begun, the active platform's targets come at the player.
        if (ActivePlatform != null && LevelStatesManager.State == LevelState.Begin)
        {
            foreach (var target in ActivePlatform.Targets)
            {
                // The Activated flag keeps each target from being activated twice.
                if (!target.Activated && !target.IsDestroying)
                    target.Activate();
            }
        }

        var transformPosition = transform.position;
        transformPosition.y =
            platforms.Count > 0 && platforms[0] ? platforms[0].transform.position.y
            : transformPosition.y
            ;
        // Example: player at x=3, z=10 with activePlatformNumber 40 gives x=1.5 and z=52.
        transformPosition.x = Mathf.Clamp(GameManager.PlayerTransform.position.x, -1.5f, 1.5f);
        transformPosition.z = activePlatformNumber != 0 ?
            GameManager.PlayerTransform.position.z + activePlatformNumber + 2f :
            -10000f;

        transform.position = transformPosition;

        // Fires at most once per frame from this path, however many platforms changed FirstTarget.
        if (toUpdate && ActivePlatformTargetsListChanged != null)
        {
            ActivePlatformTargetsListChanged();
        }
    }

    private void OnPlatformTargetsListChanged(PlatformPresenter platform)
    {
        // Lists from other platforms are ignored.
        if (platform == ActivePlatform)
        {
            ActivePlatformTargetsListChanged?.Invoke();
        }
    }

    private void ProvideTargetsToCamera()
    {
        // The player must have a child named "PlayerCameraTarget", or the calls below fail on
        // null.
        var cameraTarget = GameManager.PlayerTransform.Find("PlayerCameraTarget");
        // All is used only to visit every unpaid platform. The lambda returns true, so iteration
        // never stops early.
        _passedPlatforms.All(p =>
        {
            foreach (var target in p.Targets)
            {
                cameraTarget.GetComponentInChildren<PlayerCameraTargetPresenter>().RemoveTarget(target);
            }
            foreach (var target in p.Targets)
            {
                cameraTarget.GetComponentInChildren<PlayerCameraTargetPresenter>().AddTarget(target);
            }
            return true;
        });
        cameraTarget.GetComponentInChildren<PlayerCameraTargetPresenter>().ApplyNonIsAttackedTargets();
    }

    private void UpdateInEditMode()
    {
        // Skips layout when there are no platforms or no player. The isPlaying check repeats
        // Update's guard.
        if (GetComponentsInChildren<PlatformPresenter>(true).Length <= 0 ||
            playerPresenter == null ||
            Application.isPlaying
            )
        {
            return;
        }

        int offset = 0;
        foreach (var platform in platforms)
        {
            // Example: lengths 30, 30, 30 place platforms at offsets 0 and 30. The third (60+30 ≥
            // 75) is hidden.
            if (offset + platform.Length < 75f)
            {
                platform.gameObject.SetActive(true);
                platform.transform.position = playerPresenter.transform.position + Vector3.forward * offset;
                platform.CustomUpdate();
            }
            else
            {
                platform.gameObject.SetActive(false);
            }
            offset += platform.Length;
        }
    }

    private void OnDrawGizmos()
    {
        // Debug.DrawLine shows only in the scene view, and only for active child platforms.
        for (int i = 0; i < GetComponentsInChildren<PlatformPresenter>().Length; i++)
        {
            var platformTransform = GetComponentsInChildren<PlatformPresenter>()[i].transform;
            // Outlines a 4 by 4 square, one unit behind each platform origin, spanning 2 to 6
            // units left and 2 below to 2 above it.
            var start = platformTransform.position - Vector3.forward + Vector3.up * 2f + Vector3.left * 2f;
            var topLeft = start + Vector3.left * 4f;
            var bottomLeft = start + Vector3.left * 4f - Vector3.up * 4f;
            var bottomRight = start + Vector3.left * 0f - Vector3.up * 4f;
            // Equal to start, so the start-to-topRight line has zero length.
            var topRight = start + Vector3.left * 0f;
            Debug.DrawLine(start, topLeft, Color.white);
            Debug.DrawLine(start, topRight, Color.white);
            Debug.DrawLine(topRight, bottomRight, Color.white);
            Debug.DrawLine(bottomRight, bottomLeft, Color.white);
            Debug.DrawLine(bottomLeft, topLeft, Color.white);
        }
    }
}
