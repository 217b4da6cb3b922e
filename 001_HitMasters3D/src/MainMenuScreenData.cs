/// <summary>
/// Carries the money amount and optional map progress that MainMenuScreen reads when its data is
/// set.
/// </summary>
public class MainMenuScreenData
{
	public int MoneyAmount { get; private set; }

	public MapProgressData MapProgressData { get; private set; }

	public MainMenuScreenData(int moneyAmount, MapProgressData mapProgressData)
	{
		MoneyAmount = moneyAmount;
		MapProgressData = mapProgressData;
	}
}
