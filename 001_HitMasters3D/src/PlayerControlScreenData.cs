/*
 * Re-raises the screen's first touchpad press to PointerDownFirstTime subscribers, if any.
 */
using System;

public class PlayerControlScreenData
{
	public event Action PointerDownFirstTime;

	public void OnPointerDownFirstTime()
	{
		PointerDownFirstTime?.Invoke();
	}
}
