/*
 * Carries the GameObject that the demonstration screen clones under its item parent.
 */
using UnityEngine;

public class RewardItemDemonstrationData
{
	public GameObject Item { get; private set; }

	public RewardItemDemonstrationData(GameObject item)
	{
		Item = item;
	}
}
