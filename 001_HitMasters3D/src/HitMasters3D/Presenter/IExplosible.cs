/*
 * Something that can explode and announces itself through Exploded.
 */
using System;

namespace HitMasters3D.Presenter
{
	public interface IExplosible
	{
		event Action<IExplosible> Exploded;

		void Explode();
	}
}
