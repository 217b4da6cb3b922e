/*
 * Main menu screen. When given MainMenuScreenData it shows the money amount and, if present, the
 * map progress. Its buttons open the settings screen through the screen manager or the shop
 * through the game manager. Listeners are added in InitializeButtons and removed with the same
 * method references in DeinitializeButtons, so the two calls must stay paired.
 */
using HitMasters3D.Component;
using HitMasters3D.Manager;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScreen : AnimatedScreen
{
	[SerializeField]
	private Text moneyAmountText;

	[SerializeField]
	private Button settingsButton;

	[SerializeField]
	private Button shopButton;

	[SerializeField]
	private MapProgressComponent mapProgressComponent;

	public override string ScreenKey
	{
		get
		{
			return ModuleScreenKey.MainMenu;
		}
	}

	private void Start()
	{
	}

	public override void InitializeButtons()
	{
		settingsButton.onClick.AddListener(OnSettingsButtonClicked);
		shopButton.onClick.AddListener(OnShopButtonClicked);
	}

	public override void DeinitializeButtons()
	{
		settingsButton.onClick.RemoveListener(OnSettingsButtonClicked);
		shopButton.onClick.RemoveListener(OnShopButtonClicked);
	}

	private void OnSettingsButtonClicked()
	{
		UiScreenManager.Instance.ShowScreen(ModuleScreenKey.Settings, null);
	}

	private void OnShopButtonClicked()
	{
		GameManager.Instance.OpenShop();
	}

	protected override void OnDataSet(object dataToSet)
	{
		// Data of any other type, including null, leaves the text and the map unchanged.
		if (dataToSet is not MainMenuScreenData data) return;

		moneyAmountText.text = data.MoneyAmount.ToString();
		if (data.MapProgressData != null)
			mapProgressComponent.Init(data.MapProgressData);
	}
}
