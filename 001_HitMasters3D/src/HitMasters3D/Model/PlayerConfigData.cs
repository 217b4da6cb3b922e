/*
 * Config entry grouping player throwing object, camera, movement and animation settings.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class PlayerConfigData : IConfigData
	{
		public ThrowingObjectData ThrowingObject;
		public CameraData Camera;
		public MovementData Movement;
		public PlayerAnimationStates AnimationStates;
	}
}
