/*
 * Base view for a weapon item cell in a selectable list. Init binds the cell to its data: it shows
 * the logo, or the silhouette while the item is locked, and listens for OnLockChanged. When that
 * fires, OnUnlocked shows the logo, hides the default background, vibrates if the cell is
 * selected, plays a scale-up animation and raises Unlocked. A pointer press raises OnSelecting
 * with the data, and selection visuals are switched from outside.
 */
using System;
using System.Collections;
using HitMasters3D.Model;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HitMasters3D.Presenter
{
    public class ItemPresenter : MonoBehaviour, IPointerDownHandler
    {
        public event Action<WeaponItemData> OnSelecting;
        public event Action Unlocked;

        [SerializeField] protected Image defaultBackgroundImage;
        [SerializeField] protected Image selectedBackgroundImage;
        [SerializeField] protected Color silhouetteColor = Color.black;
        [SerializeField] protected Image itemImage;
        [SerializeField] private float scalingUpSpeed = 0.3f;

        private Coroutine _scalingUpRoutine;
        private Vector3 _originalLocalScale;
        public WeaponItemData Data { get; private set; }
        /// <summary>
        /// This throws until Init has set _itemData.
        /// </summary>
        public bool IsLocked => !_itemData.IsUnlocked;
        protected WeaponItemData _itemData;

        /// <summary>
        /// Only after Init has bound the data. Init subscribes too, so the two calls are paired
        /// with the unsubscribes in OnDisable, OnUnlocked and OnDestroy.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (_itemData != null)
                _itemData.OnLockChanged += OnUnlocked;
        }

        protected virtual void OnDisable()
        {
            if (_itemData != null)
                _itemData.OnLockChanged -= OnUnlocked;
        }

        private void Awake()
        {
            // The cell must have at least two children. The second one is the part that gets
            // animated, and its scale here is the target for every scale-up.
            _originalLocalScale = transform.GetChild(1).localScale;
        }

        private void Start()
        {
        }

        public virtual void Init(WeaponItemData itemData)
        {
            _itemData = itemData;
            Data = itemData;

            _itemData.OnLockChanged += OnUnlocked;
            selectedBackgroundImage.gameObject.SetActive(false);

            itemImage.sprite = itemData.ItemLogo;

            if (!itemData.IsUnlocked)
            {
                SetSilhouette(itemData);
            }
        }

        public void ScaleUp()
        {
            // Restarting stops any running animation, so repeated calls never have two coroutines
            // fighting over the scale.
            if (_scalingUpRoutine != null)
            {
                StopCoroutine(_scalingUpRoutine);
            }

            _scalingUpRoutine = StartCoroutine(ScaleUpRoutine());
        }

        protected void SetActiveDefaultBackground()
        {
            // The default background stays visible only while the item is locked.
            defaultBackgroundImage.gameObject.SetActive(!_itemData.IsUnlocked);
        }

        protected void SetSilhouette(WeaponItemData itemData)
        {
            itemImage.sprite = itemData.ItemSilhouette;
        }

        private IEnumerator ScaleUpRoutine()
        {
            yield return null;
            // After one frame the animation starts from 80% of the cached scale.
            transform.GetChild(1).localScale = _originalLocalScale * 0.8f;

            while (transform.GetChild(1).localScale.x < _originalLocalScale.x - 0.01f)
            {
                // Each frame the scale moves part of the way to the target, by a share of
                // deltaTime * scalingUpSpeed. With an original scale of 1, a speed of 0.3 and 16
                // ms frames, the first step goes from 0.8 to about 0.801. The loop ends within
                // 0.01 of the target, and then the scale snaps to it exactly.
                transform.GetChild(1).localScale = Vector3.Lerp(transform.GetChild(1).localScale, _originalLocalScale,
                    Time.deltaTime * scalingUpSpeed);
                yield return null;
            }

            transform.GetChild(1).localScale = _originalLocalScale;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            OnSelecting?.Invoke(_itemData);
        }

        protected void OnPointerDownPerfomed()
        {
            OnSelecting?.Invoke(_itemData);
        }

        public void ShowSelection()
        {
            selectedBackgroundImage.gameObject.SetActive(true);
        }

        public void Deselect()
        {
            selectedBackgroundImage.gameObject.SetActive(false);
        }

        public void Unlock()
        {
            // Only the model flag is set here. The visuals change in OnUnlocked, which runs when
            // the data raises OnLockChanged.
            _itemData.IsUnlocked = true;
        }

        protected virtual void OnUnlocked()
        {
            itemImage.sprite = _itemData.ItemLogo;
            defaultBackgroundImage.gameObject.SetActive(false);

            // The haptic plays only when this cell is currently shown as selected.
            if (selectedBackgroundImage.gameObject.activeSelf)
                MMVibrationManager.Haptic(HapticTypes.Selection);

            ScaleUp();
            Unlocked?.Invoke();
            // The presenter stops listening after its first unlock, so later lock changes don't
            // replay the animation.
            _itemData.OnLockChanged -= OnUnlocked;
        }

        protected virtual void OnDestroy()
        {
            if (_itemData != null)
            {
                _itemData.OnLockChanged -= OnUnlocked;
            }
        }
    }
}
