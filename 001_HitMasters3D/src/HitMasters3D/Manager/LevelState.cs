/*
 * Level lifecycle and control states, with None as the zero default.
 */
namespace HitMasters3D.Manager
{
	public enum LevelState
	{
		None,
		Restart,
		Begin,
		Pause,
		Unpause,
		Win,
		Lose,
		Exit,
		LoadNextLevel
	}
}
