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
		Unloaded = 3,
		/// <summary>
		/// Scene ids: each equals the scene's build index and its place in ScenesLoader's scene
		/// names, clear of the four lifecycle values above.
		/// </summary>
		Menu = 4,
		Stage_1 = 5,
		Stage_2 = 6,
		Stage_3 = 7,
		Stage_4 = 8,
		Shop = 9
	}
}
