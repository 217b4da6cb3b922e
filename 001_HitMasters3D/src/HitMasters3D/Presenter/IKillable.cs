using System;

namespace HitMasters3D.Presenter
{
	/// <summary>
	/// Can be killed on demand and raises Killed to notify listeners.
	/// </summary>
	public interface IKillable
	{
		event Action Killed;
		void Kill();
	}
}
