/*
 * Receiver that responds to an explosion's force direction.
 */
using UnityEngine;

namespace HitMasters3D.Presenter
{
	public interface IExplosionResponsible
	{
		void Response(Vector3 forceDirection);
	}
}
