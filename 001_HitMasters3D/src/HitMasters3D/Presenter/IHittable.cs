/*
 * Receives a hit described by a direction and a position.
 */
using UnityEngine;

namespace HitMasters3D.Presenter
{
	public interface IHittable
	{
		void Hit(Vector3 direction, Vector3 position);
	}
}
