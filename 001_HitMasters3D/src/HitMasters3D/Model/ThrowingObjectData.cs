/*
 * Player throwable settings: the presenter reference, movement and rotation speeds, camera far
 * plane, and reloading rate.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
	[Serializable]
	public class ThrowingObjectData
	{
		public Presenter.ThrowingObjectPresenter throwingObject;
		public float movementSpeed;
		public float rotationSpeed;
		public float cameraFarFlipPlane;
		public float reloadingRate;
	}
}
