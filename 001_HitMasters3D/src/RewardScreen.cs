using HitMasters3D.Timers;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;

public class RewardScreen : AnimatedScreen, ITickable
{
	/// <summary>
	/// Both buttons are assigned in the Unity Inspector.
	/// </summary>
	[SerializeField]
	private Button getRewardButton;

	[SerializeField]
	private Button loseRewardButton;

	public override string ScreenKey
	{
		get
		{
			return null;
		}
	}

	private void Start()
	{
	}

	public override void InitializeButtons()
	{
	}

	public override void DeinitializeButtons()
	{
	}

	/// <summary>
	/// This overrides Hide, so the base version runs only if it is called from here.
	/// </summary>
	public override void Hide()
	{
	}

	private void OnGetRewardButtonClick()
	{
	}

	private void OnLoseRewardButtonClick()
	{
	}

	protected override void OnDataSet(object dataToSet)
	{
	}
}
