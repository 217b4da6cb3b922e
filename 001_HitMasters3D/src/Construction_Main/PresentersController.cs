using System.Collections.Generic;
using UnityEngine;

namespace Construction_Main
{
    /// <summary>
    /// The level's interactable presenters, found by their colliders.
    /// </summary>
    public static class PresentersController
    {
        public static Dictionary<Collider, IInteractablePresenter> InteractablePresenters { get; } = new Dictionary<Collider, IInteractablePresenter>();
    }
}
