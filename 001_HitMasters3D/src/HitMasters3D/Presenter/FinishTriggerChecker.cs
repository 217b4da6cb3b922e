/*
 * Trigger component whose OnTriggerEnter has an empty body; enemies add and destroy it.
 */
using HitMasters3D.Infra;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    public class FinishTriggerChecker: MonoBehaviour
    {
        private void OnTriggerEnter(Collider inputCollider)
        {
            
        }
    }
}
