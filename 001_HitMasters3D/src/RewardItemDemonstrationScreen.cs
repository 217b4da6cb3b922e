using HitMasters3D.Timers;
using Module.Ui;
using UnityEngine;

public class RewardItemDemonstrationScreen : AnimatedScreen, ITickable
{
	/// <summary>
	/// Assigned in the Unity Inspector.
	/// </summary>
	[SerializeField]
	private Animator animator;

	[SerializeField]
	private ParticleSystem vfx;

	/// <summary>
	/// This is a RectTransform, so the item parent sits in a UI canvas hierarchy.
	/// </summary>
	[SerializeField]
	private RectTransform itemParent;

	public override string ScreenKey
	{
		get
		{
			return null;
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
	}
}
