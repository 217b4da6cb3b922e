public class LoseScreenData
{
	/// <summary>
	/// The private setter means only this class can assign LevelNum.
	/// </summary>
	public int LevelNum { get; private set; }
}
