/*
 * Reward offer screen with two exits. The get button requests a rewarded video, and only its
 * completion callback unlocks and selects the active gift item and then hides this screen. The
 * lose button discards the gift and hides the screen at once. Both listeners are added in
 * InitializeButtons and removed in DeinitializeButtons.
 */
using HitMasters3D.Manager;
using Module.MarketingSDK;
using Timers;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;

public class RewardScreen : AnimatedScreen, ITickable
{
	[SerializeField]
	private Button getRewardButton;

	[SerializeField]
	private Button loseRewardButton;

	public override string ScreenKey
	{
		get
		{
			return ModuleScreenKey.RewardMenu;
		}
	}

	private void Start()
	{
	}

	public override void InitializeButtons()
	{
		getRewardButton.onClick.AddListener(OnGetRewardButtonClick);
		loseRewardButton.onClick.AddListener(OnLoseRewardButtonClick);
	}

	public override void DeinitializeButtons()
	{
		getRewardButton.onClick.RemoveListener(OnGetRewardButtonClick);
		loseRewardButton.onClick.RemoveListener(OnLoseRewardButtonClick);
	}

	public override void Hide()
	{
		base.Hide();
	}

	/// <summary>
	/// The gift is given once the rewarded video pays; a video that fails leaves the screen open.
	/// </summary>
	private void OnGetRewardButtonClick()
	{
		Module.MarketingSDK.AdsManager.AttemptShowAd(AdType.RewardedVideo, this, () =>
		{
			ItemsManager.Instance.UnlockAndSelectActiveGiftItem();
			UiScreenManager.Instance.HideScreen(ScreenKey);
		});
	}

	private void OnLoseRewardButtonClick()
	{
		// The gift is discarded before the screen hides, in the same order as the reward callback.
		ItemsManager.Instance.LoseActiveGiftItem();
		UiScreenManager.Instance.HideScreen(ScreenKey);
	}

	protected override void OnDataSet(object dataToSet)
	{
		base.OnDataSet(dataToSet);
	}
}
