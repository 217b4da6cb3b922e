/*
 * Shows a reward item by cloning the GameObject from its data under itemParent and playing the
 * particle effect. It has no buttons, so both button hooks are empty.
 */
using Timers;
using Module.Ui;
using UnityEngine;

public class RewardItemDemonstrationScreen : AnimatedScreen, ITickable
{
	[SerializeField]
	private Animator animator;

	[SerializeField]
	private ParticleSystem vfx;

	[SerializeField]
	private RectTransform itemParent;

	public override string ScreenKey
	{
		get
		{
			return ModuleScreenKey.RewardItemDemonstrationMenu;
		}
	}

	public override void InitializeButtons()
	{
	}

	public override void DeinitializeButtons()
	{
	}

	protected override void OnDataSet(object dataToSet)
	{
		// Data of any other type adds no item and plays no effect.
		if (dataToSet is not RewardItemDemonstrationData data) return;

		Instantiate(data.Item, itemParent);
		vfx.Play();
	}
}
