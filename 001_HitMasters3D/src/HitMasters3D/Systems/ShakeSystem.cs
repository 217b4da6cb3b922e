using System.Runtime.CompilerServices;
using HitMasters3D.Systems;
using UnityEngine;

namespace HitMasters3D.Systems
{
	/// <summary>
	/// Instance fields, so each ShakeSystem keeps its own transform and stored position.
	/// </summary>
	public class ShakeSystem
	{
		private Transform _transform;
		private Vector3 _originalPos;
	}
}
