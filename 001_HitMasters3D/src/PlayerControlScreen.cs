/*
 * Player control screen that turns the touchpad's first press into the PointerDownFirstTime event
 * of the PlayerControlScreenData it holds. The touchpad subscription is added and removed in the
 * button hooks.
 */
using HitMasters3D.Input;
using Module.Ui;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerControlScreen : AnimatedScreen
{
	[SerializeField]
	private TouchPad touchpad;

	public override string ScreenKey
	{
		get
		{
			return ModuleScreenKey.PlayerControl;
		}
	}

	public override void InitializeButtons()
	{
		touchpad.PointerDownFirstTime += OnTouchPadPointerDownFirstTime;
	}

	public override void DeinitializeButtons()
	{
		touchpad.PointerDownFirstTime -= OnTouchPadPointerDownFirstTime;
	}

	/// <summary>
	/// Does nothing when the held data is null or is not PlayerControlScreenData.
	/// </summary>
	private void OnTouchPadPointerDownFirstTime(PointerEventData eventData)
	{
		(data as PlayerControlScreenData)?.OnPointerDownFirstTime();
	}

	protected override void OnDataSet(object dataToSet)
	{
		base.OnDataSet(dataToSet);
	}
}
