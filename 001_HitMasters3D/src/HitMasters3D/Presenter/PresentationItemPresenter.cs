/*
 * Snaps this object to serialized local rotation, scale and position offsets through zero-duration
 * DOTween tweens, then initializes the IModelComponentConfigurator on the same object; Setup runs
 * both in that order, and each step can also be run alone from the context menu.
 */
using DG.Tweening;
using HitMasters.Components;
using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    public class PresentationItemPresenter : MonoBehaviour
    {
        [SerializeField] private Vector3 positionOffset;
        [SerializeField] private Vector3 rotationOffset;
        [SerializeField] private Vector3 scaleOffset;

        public void Setup()
        {
            UpdatePositionAndRotation();
            InitData();
        }

        [ContextMenu("UpdateData")]
        private void UpdatePositionAndRotation()
        {
            _ = transform.DOLocalRotate(rotationOffset, 0);
            _ = transform.DOScale(scaleOffset, 0);
            _ = transform.DOLocalMove(positionOffset, 0);
        }

        [ContextMenu("InitData")]
        private void InitData()
        {
            _ = transform.GetComponent<IModelComponentConfigurator>().InitComponent();
        }
    }
}
