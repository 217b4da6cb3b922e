/*
 * Part of a tickable throwing system's state: the active thrown-object presenter, a target world
 * point, a mount transform, a Throwing event and a throw-permission flag.
 */
using System;
using System.Runtime.CompilerServices;
using HitMasters3D.Presenter;
using Timers;
using UnityEngine;

namespace HitMasters3D.Systems
{
	public partial class ThrowingSystem : ITickable
	{
		private ThrowingObjectPresenter _activeObject;
		private Vector3 _worldPoint;
		public Transform MountPoint { get; private set; }
		public event Action Throwing;
		public bool CanThrow { get; private set; }
	}
}
