using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Systems
{
	/// <summary>
	/// Throws clones of the data's object from the mount point at the aimed world point, one per
	/// reloading period.
	/// </summary>
	public partial class ThrowingSystem
	{
		private readonly ThrowingObjectData _data;
		private float _reloadTimeLeft;

		public ThrowingSystem(ThrowingObjectData data, Transform mountPoint)
		{
			_data = data;
			MountPoint = mountPoint;
			CanThrow = true;
		}

		/// <summary>
		/// Aims at the world point under the screen point, the data's camera depth away from the
		/// main camera.
		/// </summary>
		public void Aim(Vector2 screenPoint)
		{
			_worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, _data.cameraFarFlipPlane));
		}

		/// <summary>
		/// Moves the aim by a screen-space delta.
		/// </summary>
		public void MoveAim(Vector2 screenDelta)
		{
			var screenPoint = Camera.main.WorldToScreenPoint(_worldPoint);
			Aim(new Vector2(screenPoint.x + screenDelta.x, screenPoint.y + screenDelta.y));
		}

		/// <summary>
		/// Does nothing while reloading.
		/// </summary>
		public void Throw()
		{
			if (!CanThrow)
				return;

			CanThrow = false;
			_reloadTimeLeft = _data.reloadingRate;

			// Facing the aim it flies at.
			var direction = _worldPoint - MountPoint.position;
			_activeObject = _data.throwingObject.Clone();
			_activeObject.transform.position = MountPoint.position;
			_activeObject.transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
			_activeObject.Throw(direction, _data.movementSpeed);

			Throwing?.Invoke();
		}

		public void UpdateLocal(float deltaTime)
		{
			if (CanThrow)
				return;

			_reloadTimeLeft -= deltaTime;
			CanThrow = _reloadTimeLeft <= 0f;
		}
	}
}
