using HitMasters3D.Component;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serialized private fields are assigned in the Unity Inspector, not by other scripts.
/// </summary>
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
			return null;
		}
	}

	/// <summary>
	/// Unity calls Start once, before the first frame this component is enabled.
	/// </summary>
	private void Start()
	{
	}

	public override void InitializeButtons()
	{
	}

	public override void DeinitializeButtons()
	{
	}

	private void OnSettingsButtonClicked()
	{
	}

	private void OnShopButtonClicked()
	{
	}

	protected override void OnDataSet(object dataToSet)
	{
	}
}
