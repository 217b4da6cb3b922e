/*
 * Tests knife throwing, the touch pad and roaming taps against real colliders and a camera set up
 * for each test. The knife mount sits at z -5 and the camera at z -10 looking along +z, so
 * ScreenOf turns world targets into the screen points a tap would carry. Taps reach the
 * ThrowingSystem through a TouchPad and a PlayerInputRouter, or a test calls Aim and Throw
 * directly. The static settings and the presenter registry are reset both when a test starts and
 * when it is disposed, because every test shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Construction_Main;
using Controller.Player;
using HitMasters3D.Gameplay.LevelStages;
using HitMasters3D.Input;
using HitMasters3D.Model;
using HitMasters3D.Presenter;
using HitMasters3D.Systems;
using UnityEngine;
using Utilities;
using Xunit;

namespace Tests
{
    public class ThrowingTests : GameTest, IDisposable
    {
        /// <summary>
        /// Tagged MainCamera so Unity's main-camera lookup finds it; ScreenOf also projects through
        /// it.
        /// </summary>
        private readonly Camera _camera;
        private readonly Transform _mount;

        public ThrowingTests()
        {
            // Before each test, roaming and tablet mode are turned off, input goes back to Control
            // mode, and no interactable presenters are left registered.
            ProductSettings.IsRoamingMode = false;
            ProductSettings.IsTabletMode = false;
            PlayerControlController.Instance.Mode = PlayerControlMode.Control;
            PresentersController.InteractablePresenters.Clear();

            var cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            _camera = cam.AddComponent<Camera>();
            // The camera sits 5 behind the mount, and every target lies further along +z.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            _mount = new GameObject("Mount").transform;
            _mount.position = new Vector3(0f, 0f, -5f);
        }

        // The settings are static: later tests get them as the game starts.
        void IDisposable.Dispose()
        {
            ProductSettings.IsRoamingMode = false;
            PlayerControlController.Instance.Mode = PlayerControlMode.Control;
            PresentersController.InteractablePresenters.Clear();
            // GameTest's own Dispose runs last, after the statics have been reset.
            Dispose();
        }

        /// <summary>
        /// With a 0.5 reloading rate, throws must be half a second apart, as
        /// ThrowingWaitsForTheReloadingRate traces.
        /// </summary>
        private ThrowingSystem Thrower(float reloadingRate = 0.5f) =>
            new ThrowingSystem(new ThrowingObjectData
            {
                throwingObject = Example.Scenes.Knife(), movementSpeed = 10f, cameraFarFlipPlane = 15f, reloadingRate = reloadingRate
            }, _mount);

        /// <summary>
        /// Each part is a head with a box collider, and every hit point it reports is added to the
        /// shared list.
        /// </summary>
        private static BodyPart Part(string name, Vector3 position, List<Vector3> hits)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            go.AddComponent<BoxCollider>();
            var part = go.AddComponent<BodyPart>();
            part.type = BodyPart.Type.Head;
            part.WasHit += (type, point, person) => hits.Add(point);
            return part;
        }

        /// <summary>
        /// Connects a new TouchPad to a new router. The system may be null when only roaming
        /// releases are tested.
        /// </summary>
        private (TouchPad, PlayerInputRouter) Router(ThrowingSystem system)
        {
            var pad = new GameObject("touchpad").AddComponent<TouchPad>();
            var router = new GameObject("PlayerInputRouter").AddComponent<PlayerInputRouter>();
            router.Init(pad);
            router.SetThrowingSystem(system);
            return (pad, router);
        }

        /// <summary>
        /// Drops the depth from WorldToScreenPoint and keeps the pixel position that a pointer
        /// event would carry.
        /// </summary>
        private Vector2 ScreenOf(Vector3 world)
        {
            var p = _camera.WorldToScreenPoint(world);
            return new Vector2(p.x, p.y);
        }

        /// <summary>
        /// Finds every knife presenter in the scene; each throw adds one.
        /// </summary>
        private static ThrowingObjectPresenter[] Knives() => UnityEngine.Object.FindObjectsOfType<ThrowingObjectPresenter>();

        [Fact]
        public void TapThrowsAKnifeThatFliesAndSticksIntoTheBodyPartItHits()
        {
            var hits = new List<Vector3>();
            var head = Part("Head", new Vector3(1f, 0.5f, 5f), hits);
            var system = Thrower();
            var (pad, _) = Router(system);
            int throws = 0;
            system.Throwing += () => throws++;

            // Aimed 0.8 beside the head: the knife's own box passes it by, the wide box cast ahead
            // catches it.
            Host.PointerDown(pad.gameObject, ScreenOf(head.transform.position + new Vector3(0.8f, 0f, 0f)));
            Host.Frame();

            // One press throws exactly one knife, raises Throwing once, and blocks further throws
            // until reloading ends.
            var knife = Assert.Single(Knives());
            Assert.Equal(1, throws);
            Assert.False(system.CanThrow);
            var start = knife.transform.position;
            // The rotationPoint under stuckPoint spins in flight, so its yaw must change within
            // three frames.
            var spin = knife.transform.Find("stuckPoint/rotationPoint");
            float yaw = spin.eulerAngles.y;
            Host.Frames(3);
            Assert.True((knife.transform.position - start).magnitude > 0.3f, "the knife flies");
            Assert.NotEqual(yaw, spin.eulerAngles.y);
            Assert.Empty(hits);

            // Up to 120 tries for the hit. Five more frames then show that it is reported only
            // once.
            Assert.True(Host.RunUntil(() => hits.Count > 0, 120));
            Host.Frames(5);
            Assert.Single(hits);
            Assert.True((head.GetComponent<Collider>().ClosestPoint(hits[0]) - hits[0]).magnitude < 0.01f, "hit on the head");
            // Sticking parents the knife to the part it hit, turns off its collider, and freezes
            // its body with zero velocity.
            Assert.Same(head.transform, knife.transform.parent);
            Assert.False(knife.GetComponent<BoxCollider>().enabled);
            Assert.Equal(RigidbodyConstraints.FreezeAll, knife.GetComponent<Rigidbody>().constraints);
            Assert.Equal(Vector3.zero, knife.GetComponent<Rigidbody>().velocity);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ACollisionSticksTheKnifeAndHitsOnlyTheFirstPart()
        {
            // Both parts overlap the knife as it leaves the hand: the box cast ahead misses them
            // (it starts inside), the physics contact reports them.
            var hits = new List<Vector3>();
            // The parts sit 0.2 to either side of the mount, where the knife starts.
            var first = Part("Arm", _mount.position + new Vector3(0.2f, 0f, 0f), hits);
            var second = Part("Body", _mount.position + new Vector3(-0.2f, 0f, 0f), hits);
            var system = Thrower();
            // Calls Aim and Throw directly, skipping the touch pad; Aim takes its target as a
            // screen point.
            system.Aim(ScreenOf(new Vector3(0f, 0f, 5f)));
            system.Throw();

            Host.Frames(3);

            // Two parts are touched but only one hit is reported; the knife sticks into either of
            // them.
            Assert.Single(hits);
            var knife = Assert.Single(Knives());
            Assert.True(knife.transform.parent == first.transform || knife.transform.parent == second.transform);
            Assert.Equal(RigidbodyConstraints.FreezeAll, knife.GetComponent<Rigidbody>().constraints);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ThrowingWaitsForTheReloadingRate()
        {
            var system = Thrower(reloadingRate: 0.5f);
            int throws = 0;
            system.Throwing += () => throws++;
            system.Aim(ScreenOf(new Vector3(0f, 0f, 5f)));

            // The second Throw at the same moment is ignored, and 0.25 seconds later a third is
            // still ignored.
            system.Throw();
            system.Throw();
            system.UpdateLocal(0.25f);
            system.Throw();
            Assert.Equal(1, throws);
            Assert.Single(Knives());

            // Another 0.25 makes 0.5 in all, so CanThrow returns and the next throw adds a second
            // knife.
            system.UpdateLocal(0.25f);
            Assert.True(system.CanThrow);
            system.Throw();
            Assert.Equal(2, throws);
            Assert.Equal(2, Knives().Length);
        }

        [Fact]
        public void TouchPadSumsTheFramesDragAndFiresFirstDownOncePerPress()
        {
            var pad = new GameObject("touchpad").AddComponent<TouchPad>();
            // PointerDownFirstTime belongs to this pad, but PointerDown and PointerUp are static,
            // so those handlers are removed in finally.
            int firsts = 0, downs = 0, ups = 0;
            pad.PointerDownFirstTime += e => firsts++;
            Action<UnityEngine.EventSystems.PointerEventData> onDown = e => downs++, onUp = e => ups++;
            TouchPad.PointerDown += onDown;
            TouchPad.PointerUp += onUp;
            try
            {
                Host.Frame();
                Host.PointerDown(pad.gameObject, new Vector2(10f, 10f));
                // A second press while the pointer is still active raises no new first press.
                Host.PointerDown(pad.gameObject, new Vector2(10f, 10f));
                Assert.True(TouchPad.PointerActive);
                Assert.Equal(1, firsts);
                // Outside roaming mode the static PointerDown stays silent; once roaming is on
                // below, it fires.
                Assert.Equal(0, downs);

                Host.Drag(pad.gameObject, new Vector2(3f, 1f));
                Host.Drag(pad.gameObject, new Vector2(2f, -4f));
                // Drags within one frame add up: (3, 1) + (2, -4) = (5, -3). The next frame clears
                // the sum.
                Assert.Equal(new Vector2(5f, -3f), TouchPad.PointerDelta);
                Host.Frame();
                Assert.Equal(Vector2.zero, TouchPad.PointerDelta);

                Host.EndDrag(pad.gameObject);
                ProductSettings.IsRoamingMode = true;
                Host.PointerDown(pad.gameObject, new Vector2(10f, 10f));
                // After EndDrag, the press counts as a first press again.
                Assert.Equal(2, firsts);
                Assert.Equal(1, downs);

                Host.PointerUp(pad.gameObject, new Vector2(10f, 10f));
                // Releasing clears PointerActive and raises PointerUp once, and the next press
                // counts as a first press.
                Assert.False(TouchPad.PointerActive);
                Assert.Equal(1, ups);
                Host.PointerDown(pad.gameObject, new Vector2(10f, 10f));
                Assert.Equal(3, firsts);
            }
            finally
            {
                TouchPad.PointerDown -= onDown;
                TouchPad.PointerUp -= onUp;
                // The pointer is released in finally so PointerActive is not left on for later
                // tests.
                Host.PointerUp(pad.gameObject, Vector2.zero);
            }
        }

        /// <summary>
        /// Records whether it was turned off; CanSkip decides whether a roaming release may turn it
        /// off.
        /// </summary>
        private class Door : IInteractablePresenter, ISkippable
        {
            public bool CanSkip { get; set; } = true;
            public bool TurnedOff;
            public void TurnOf() => TurnedOff = true;
        }

        private Collider Box(Vector3 position)
        {
            var go = new GameObject("Box");
            go.transform.position = position;
            return go.AddComponent<BoxCollider>();
        }

        [Fact]
        public void RoamingReleaseTurnsOffTheFirstSkippablePresenterUnderThePointer()
        {
            // An unregistered box at the origin lies first along the ray from the screen centre,
            // ahead of both presenters.
            Box(new Vector3(0f, 0f, 0f));
            var near = new Door { CanSkip = false };
            var far = new Door();
            // Presenters are registered by their collider: near at z 3 and far at z 6, both on the
            // same central ray.
            PresentersController.InteractablePresenters[Box(new Vector3(0f, 0f, 3f))] = near;
            PresentersController.InteractablePresenters[Box(new Vector3(0f, 0f, 6f))] = far;
            var (pad, _) = Router(null);
            var centre = ScreenOf(Vector3.zero);

            // Outside roaming mode, a release turns nothing off.
            Host.PointerUp(pad.gameObject, centre);
            Assert.False(far.TurnedOff);

            ProductSettings.IsRoamingMode = true;
            // In roaming mode, near blocks the ray but cannot be skipped, and far behind it is
            // still left on.
            Host.PointerUp(pad.gameObject, centre);
            Assert.False(far.TurnedOff);
            Assert.False(near.TurnedOff);

            near.CanSkip = true;
            // Once near can be skipped, it alone is turned off.
            Host.PointerUp(pad.gameObject, centre);
            Assert.True(near.TurnedOff);
            Assert.False(far.TurnedOff);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AfterLosingTapsNoLongerThrow()
        {
            // A reloading rate of zero means that any tap that is allowed can throw.
            var system = Thrower(reloadingRate: 0f);
            var (pad, _) = Router(system);
            var point = ScreenOf(new Vector3(0f, 0f, 5f));

            // In ViewInput mode a tap throws nothing; back in Control mode, the same tap throws
            // one knife.
            PlayerControlController.Instance.Mode = PlayerControlMode.ViewInput;
            Host.PointerDown(pad.gameObject, point);
            Host.PointerUp(pad.gameObject, point);
            Assert.Empty(Knives());

            PlayerControlController.Instance.Mode = PlayerControlMode.Control;
            Host.PointerDown(pad.gameObject, point);
            Host.PointerUp(pad.gameObject, point);
            Assert.Single(Knives());
        }
    }
}
