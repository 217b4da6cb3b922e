public class LoseScreenData
{
	/// <summary>
	/// The private setter means only this class can assign CurrentLevel.
	/// </summary>
	public int CurrentLevel { get; private set; }

	public LoseScreenData(int currentLevel)
	{
		CurrentLevel = currentLevel;
	}
}
