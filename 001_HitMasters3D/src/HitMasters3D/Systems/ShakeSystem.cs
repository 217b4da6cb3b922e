using System.Runtime.CompilerServices;
using HitMasters3D.Systems;
using HitMasters3D.Model;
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

		private float _amount;
		private float _timeLeft;

		public ShakeSystem(Transform transform)
		{
			_transform = transform;
		}

		/// <summary>
		/// A shake started during another one keeps the first one's rest position.
		/// </summary>
		public void Shake(ShakeData data)
		{
			if (_timeLeft <= 0f)
				_originalPos = _transform.localPosition;

			_amount = data.shakeAmount;
			_timeLeft = data.duration;
		}

		/// <summary>
		/// Jitters the transform around its rest position until the shake's time is up, then puts
		/// it back.
		/// </summary>
		public void UpdateLocal(float deltaTime)
		{
			if (_timeLeft <= 0f)
				return;

			_timeLeft -= deltaTime;
			_transform.localPosition = _timeLeft > 0f
				? _originalPos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * _amount
				: _originalPos;
		}
	}
}
