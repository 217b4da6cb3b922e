/*
 * Config entry grouping barrel, box and throwing object settings.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class InteractableObjectsConfigData : IConfigData
	{
		public Barrel barrel;
		public Box box;
		public ThrowingObject throwingObject;
	}
}
