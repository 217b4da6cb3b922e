/*
 * Object that reacts when another GameObject interacts with it.
 */
using UnityEngine;

namespace HitMasters3D.Presenter
{
	public interface IInteractable
	{
		void Interact(GameObject interactingObject);
	}
}
