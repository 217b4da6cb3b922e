/*
 * Tests single game components on their own: each test builds only the objects it needs, sets
 * private serialized fields through Host.Set and drives frames with fixed time steps. They cover a
 * toggle button, a scale pulser, the level map, the sound and haptic managers with saved settings,
 * path stop points, movement along a path held by a platform, and turning toward targets.
 * StandingTarget is a platform target whose IsDestroying follows Down, so a test can clear a
 * platform whenever it wants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using Controller.Player;
using Example;
using HitMasters3D;
using HitMasters3D.Component;
using HitMasters3D.Configs;
using HitMasters3D.Manager;
using HitMasters3D.Presenter;
using HitMasters3D.Systems;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ComponentsTests : GameTest
    {
        // A platform's target that is standing until Down is set.
        public class StandingTarget : MonoBehaviour, IPlatformTarget
        {
            /// <summary>
            /// Setting this true makes IsDestroying true; the movement test does this to clear the
            /// platform.
            /// </summary>
            public bool Down;
            /// <summary>
            /// The accessors store nothing, so subscribers are never called.
            /// </summary>
            public event Action BecameUnacceptable { add { } remove { } }
            public Transform SensitivePart => transform;
            public Transform Transform => transform;
            public float DeathHeightThreshold { get; set; }
            public bool Activated => true;
            public bool Acceptable => true;
            public bool IsTargeted => false;
            public bool IsDestroying => Down;
            public void Activate() { }
            public void Remove() { }
        }

        /// <summary>
        /// Gets the extra info kept for the waypoint at the given index of the path.
        /// </summary>
        private static PathWayPointInfo Info(CinemachinePath path, int index) =>
            path.GetComponent<WayPointsCinemachinePathExtraInfo>().GetPointData(path.m_Waypoints[index]);

        [Fact]
        public void CustomButton_TogglesOnReleaseAndInteractableRemembersSelection()
        {
            var button = new GameObject("Button").AddComponent<CustomButton>();
            // Toggle mode and the two colours are private fields, set by reflection.
            Host.Set(button, "toggle", true);
            Host.Set(button, "selectedColor", Color.red);
            Host.Set(button, "deselectedColor", Color.white);
            int downs = 0;
            button.OnPointerDownPerfomed += () => downs++;

            // A press alone selects nothing; the toggle happens on release.
            Host.PointerDown(button.gameObject, Vector2.zero);
            Assert.False(button.Selected);
            Host.PointerUp(button.gameObject, Vector2.zero);
            Assert.True(button.Selected);
            Assert.Equal(Color.red, button.GetComponent<Image>().color);

            // Turning interactable off shows the deselected colour and ignores presses, so downs
            // stays 1. Turning it back on restores the earlier selection and the red colour.
            button.Interactable = false;
            Assert.False(button.Selected);
            Assert.Equal(Color.white, button.GetComponent<Image>().color);
            Host.PointerDown(button.gameObject, Vector2.zero);
            Host.PointerUp(button.gameObject, Vector2.zero);
            Assert.Equal(1, downs);

            button.Interactable = true;
            Assert.True(button.Selected);
            Assert.Equal(Color.red, button.GetComponent<Image>().color);
        }

        [Fact]
        public void TransformScaler_PulsesBetweenScaleTimesFactorAndScale()
        {
            var go = new GameObject("Mark");
            go.transform.localScale = Vector3.one * 2f;
            // From base scale 2 with factor 1.25 the scale should swing between 2 and 2.5. Twenty
            // frames of 0.125 s sample 2.5 s, enough to reach both ends to three decimals.
            TransformScaler.AddComponent(go, 1.25f, 0.5f);

            var scales = new List<float>();
            for (int i = 0; i < 20; i++)
            {
                Host.Frame(0.125f);
                scales.Add(go.transform.localScale.x);
            }

            Assert.All(scales, s => Assert.InRange(s, 2f - 1e-4f, 2.5f + 1e-4f));
            Assert.Equal(2f, scales.Min(), 3);
            Assert.Equal(2.5f, scales.Max(), 3);
            Assert.Empty(Errors);
        }

        [Fact]
        public void MapProgress_OneMarkPerLevelReachedSpritesAndLocations_OnEveryInit()
        {
            var map = new GameObject("Map").AddComponent<MapProgressComponent>();
            var root = (RectTransform)new GameObject("Levels", typeof(RectTransform)).transform;
            new GameObject("Template", typeof(RectTransform), typeof(LevelMark)).transform.SetParent(root);
            var text = new GameObject("Text").AddComponent<Text>();
            var current = new GameObject("Current").AddComponent<Image>();
            var next = new GameObject("Next").AddComponent<Image>();
            Host.Set(map, "levelsRoot", root);
            Host.Set(map, "currentLevelNumText", text);
            Host.Set(map, "currentLocationImage", current);
            Host.Set(map, "nextLocationImage", next);
            var locations = new[] { new Sprite("L0"), new Sprite("L1"), new Sprite("L2") };
            var marks = new[] { new Sprite("Mark"), new Sprite("Reached") };

            // A width of 500 with 5 marks puts the marks 100 apart, starting at 0.
            root.sizeDelta = new Vector2(500f, 20f);
            map.Init(new MapProgressData(7, 5, locations, marks));
            // A second Init still leaves 5 children, not 10, so each Init rebuilds the marks from
            // the template.
            map.Init(new MapProgressData(7, 5, locations, marks));

            Assert.Equal(5, root.childCount);
            // The marks spread along the bar, one fifth of its width apart.
            Assert.Equal(new[] { 0f, 100f, 200f, 300f, 400f }, Enumerable.Range(0, 5).Select(i => ((RectTransform)root.GetChild(i)).anchoredPosition.x));
            var sprites = Enumerable.Range(0, 5).Select(i => root.GetChild(i).GetComponent<LevelMark>().Image.sprite.name);
            // With MapProgressData(7, 5, …) the first three marks show as reached, the text reads
            // 3, and the locations are L1 now and L2 next.
            Assert.Equal(new[] { "Reached", "Reached", "Reached", "Mark", "Mark" }, sprites);
            Assert.Equal("3", text.text);
            Assert.Same(locations[1], current.sprite);
            Assert.Same(locations[2], next.sprite);
            Assert.Empty(Errors);
        }

        [Fact]
        public void SFXManager_FootstepsRepeatEveryPauseTimesMultiplier_AndStopThroughTheSameKey()
        {
            new GameObject("Global").AddComponent<Global>();
            var sfx = new GameObject("SFX").AddComponent<SFXManager>();
            var knife = new AudioClip("Knife");
            Host.Set(sfx, "knifeClip", knife);
            Host.Set(sfx, "footStepClips", new[] { new AudioClip("Step") });
            Host.Set(sfx, "pauseBetweenClips", 0.25f);
            Host.Set(sfx, "multiplier", 2f);
            var audio = sfx.GetComponent<AudioSource>();

            // Sound.None still plays the knife clip, which the test source records in played.
            sfx.PlaySound(Sound.None);
            Assert.Same(knife, audio.played.Single());
            audio.played.Clear();

            sfx.PlayFootStepsContinuously();
            // The second call starts no second loop: 16 frames of 0.125 s make 2 s, and with steps
            // 0.25 × 2 = 0.5 s apart that gives 4 steps.
            sfx.PlayFootStepsContinuously();
            Host.Frames(16, 0.125f);
            Assert.Equal(4, audio.played.Count(c => c.name == "Step"));
            Assert.InRange(audio.pitch, 0.8f, 1.8f);

            sfx.StopPlayingFootSteps();
            // Two more seconds after the stop add no steps, so the count stays 4.
            Host.Frames(16, 0.125f);
            Assert.Equal(4, audio.played.Count);
            Assert.False(sfx.FootStepsPlaying);
            Assert.Empty(Errors);
        }

        [Fact]
        public void HapticManager_OnByDefault_OneInstance_SetActiveStatePlaysSelectAndSaves()
        {
            var haptic = new GameObject("Haptic").AddComponent<HapticManager>();
            var second = new GameObject("Haptic 2").AddComponent<HapticManager>();
            // After one frame the second HapticManager has destroyed itself, and the first stays
            // the only Instance.
            Host.Frame();
            Assert.False(second);
            Assert.Same(haptic, HapticManager.Instance);
            Assert.True(haptic.IsActive);

            haptic.SetActiveState(false);

            Assert.False(haptic.IsActive);
            // The off state is saved as 0 under the key HapticManager, where the default of 1
            // means on; the switch also plays Select_08.
            Assert.Equal(0, PlayerPrefs.GetInt("HapticManager", 1));
            Assert.Equal("Select_08", Plugins.MiroTec.SoundManager.Instance.Played.Last());
        }

        [Fact]
        public void SFXManager_SoundStateIsSavedAndMutesItsSource()
        {
            var sfx = new GameObject("SFX").AddComponent<SFXManager>();
            Assert.True(sfx.IsActive);
            sfx.SetActiveState(false);
            Assert.Equal(0f, sfx.GetComponent<AudioSource>().volume);

            // A new boot reads the saved state back.
            UnityEngine.Object.DestroyImmediate(sfx.gameObject);
            var reloaded = new GameObject("SFX").AddComponent<SFXManager>();
            Assert.False(reloaded.IsActive);
            Assert.Equal(0f, reloaded.GetComponent<AudioSource>().volume);
        }

        [Fact]
        public void ClosestStopPoint_IsTheNearestWaypointsInfo_InWorldSpace()
        {
            // The waypoints lie at z 0, 10 and 20, moved 5 along x. The point (5,3,14) is 5 from
            // index 1 and about 6.7 from index 2, so index 1 is closest.
            var path = Scenes.Path(20f, 10f);
            path.transform.position = new Vector3(5f, 0f, 0f);
            var extra = path.GetComponent<WayPointsCinemachinePathExtraInfo>();

            Assert.Same(Info(path, 1), extra.GetClosestStopPointInWorldSpace(new Vector3(5f, 3f, 14f)));
            Assert.Same(Info(path, 2), extra.GetClosestStopPointInWorldSpace(new Vector3(6f, 0f, 16f)));
            // A point far past the end still picks the last waypoint.
            Assert.Same(Info(path, 2), extra.GetClosestStopPointInWorldSpace(new Vector3(5f, 0f, 90f)));
        }

        [Fact]
        public void Run_SpeedsUp_StopsAtStopPointUntilActivePlatformIsCleared_EndsAtPathEnd()
        {
            Movement movement = null;
            StandingTarget target = null;
            CinemachinePath path = null;
            PlatformsManager manager = null;
            Host.Build(() =>
            {
                path = Scenes.Path(30f, 10f, 20f);  // stops at 10 and 20
                Info(path, 1).stop = false;          // 10 speeds up instead
                Info(path, 1).speedUp = true;
                Info(path, 1).speedMultiplier = 2f;
                var platform = new GameObject("Platform").AddComponent<PlatformPresenter>();
                target = new GameObject("Enemy").AddComponent<StandingTarget>();
                target.transform.SetParent(platform.transform);
                manager = new GameObject("Platforms").AddComponent<PlatformsManager>();
                Host.Set(manager, "platforms", new List<PlatformPresenter>());
                Host.Set(manager, "ActivePlatform", platform);
                movement = new GameObject("Player").AddComponent<Movement>();
                Host.Set(movement, "path", path);
                Host.Set(movement, "speed", 8f);
            });
            // Only its active platform is used here; its own Update needs the whole level.
            manager.enabled = false;

            // Speed 8 at 0.125 s moves 1 per frame: ten frames reach z 10, where the speed
            // doubles, and two more frames of 2 reach 14.
            movement.MovementState = States.Run;
            Host.Frames(12, 0.125f);
            Assert.Equal(14f, movement.transform.position.z, 3);

            // At 2 per frame it reaches the stop at 20 after three frames and stays there while
            // the target stands.
            Host.Frames(20, 0.125f);
            Assert.Equal(20f, movement.transform.position.z, 3);

            target.Down = true;
            Host.Frame(0.125f);
            // With the target down, movement resumes at the doubled 2 per frame and ends at the
            // path's end, z 30.
            Assert.Equal(22f, movement.transform.position.z, 3);
            Host.Frames(20, 0.125f);
            Assert.Equal(30f, movement.transform.position.z, 3);
            Assert.Empty(Errors);
        }

        [Fact]
        public void Alignment_TurnsAboutTheVerticalAxisTowardTheTargetsAverage()
        {
            var body = new GameObject("Body").transform;
            var alignment = new AlignmentSystem(body);
            // From the origin, A and B average to (10,4,0). Only the horizontal part counts, so
            // the aim is +x, a yaw of 90.
            alignment.AddTarget(new GameObject("A") { transform = { position = new Vector3(10f, 8f, 4f) } }.transform);
            alignment.AddTarget(new GameObject("B") { transform = { position = new Vector3(10f, 0f, -4f) } }.transform);

            // After 0.05 s the body has turned 45 of the 90 degrees; a 1 s step then gets all the
            // way there, with pitch and roll at 0.
            alignment.UpdateLocal(0.05f);
            Assert.Equal(45f, body.eulerAngles.y, 2);

            alignment.UpdateLocal(1f);
            Assert.Equal(90f, body.eulerAngles.y, 2);
            Assert.Equal(0f, body.eulerAngles.x, 2);
            Assert.Equal(0f, body.eulerAngles.z, 2);

            // A null and a destroyed target count for nothing: from (0,0,4) the average of A and B
            // lies along (10,0,-4).
            body.position = new Vector3(0f, 0f, 4f);
            alignment.AddTarget(null);
            var gone = new GameObject("C") { transform = { position = new Vector3(0f, 0f, 40f) } };
            alignment.AddTarget(gone.transform);
            UnityEngine.Object.Destroy(gone);
            // Destroy takes effect at the end of the frame, so a frame must run before C counts as
            // destroyed.
            Host.Frame();
            alignment.UpdateLocal(1f);
            // From (0,0,4), A lies along (10,8,0) and B along (10,0,-8); the horizontal average
            // (10,0,-4) gives a yaw of atan2(10, -4) ≈ 111.8 degrees.
            Assert.Equal(111.8f, body.eulerAngles.y, 1);
        }
    }
}
