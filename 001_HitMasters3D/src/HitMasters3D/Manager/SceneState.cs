namespace HitMasters3D.Manager
{
	public enum SceneState
	{
		/// <summary>
		/// Values are explicit, so reordering members keeps their numbers.
		/// </summary>
		Loading = 0,
		Loaded = 1,
		Unloading = 2,
		Unloaded = 3
	}
}
