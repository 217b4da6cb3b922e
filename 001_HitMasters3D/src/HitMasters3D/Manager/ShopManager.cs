using HitMasters3D.Model;
using HitMasters3D.Presenter;
using HitMasters3D.Service;
using UnityEngine;

namespace HitMasters3D.Manager
{
    /// <summary>
    /// Sets up the shop: its services are registered before the tabs wake.
    /// </summary>
    [DefaultExecutionOrder(-1000)]
    public class ShopManager : MonoBehaviour
    {
        public static ShopManager Instance;

        /// <summary>
        /// The shop's prices and rewards.
        /// </summary>
        [SerializeField] private ShopData shopData;

        /// <summary>
        /// This stays null until Start runs, so ExitShop called earlier throws.
        /// </summary>
        private ShopScreenData _shopScrennData;

        private TabPresenter[] _tabs;

        private void Awake()
        {
            Instance = SingletonExtension.Singleton(Instance, gameObject);

            Context.Register(new ModelController(shopData.shop));
            Context.Register(new PlayerInventoryService());
            Context.Register(new AudioService());
            Context.Register(new MaxSdkService());
        }

        private void Start()
        {
#if UNITY_EDITOR
            // Editor tries only: a player's saved items, level and money are kept.
            DataManager.Data.Player.CurrentGun = 0;
            DataManager.Data.Player.CurrentKnife = 0;
            DataManager.Data.Player.CurrentSkin = 0;
            DataManager.Data.Player.CurrentScene = (int)SceneState.Stage_1;
            DataManager.Data.Player.MoneyAmount = 99999;
#endif

            _shopScrennData = new ShopScreenData();
            // Init receives Camera.main, which is null without a camera tagged MainCamera.
            _shopScrennData.Init(Camera.main);

            // A weapon tapped in any tab is selected there.
            _tabs = FindObjectsOfType<TabPresenter>();
            foreach (var tab in _tabs)
                tab.ItemSelecting += OnItemSelecting;
        }

        /// <summary>
        /// An unlocked weapon becomes the selected one, and only its tile shows the selection
        /// frame; a locked one changes nothing.
        /// </summary>
        private void OnItemSelecting(WeaponItemData itemData)
        {
            if (itemData.IsLocked)
                return;

            ItemsManager.SetSelectedItem(itemData);
            foreach (var tab in _tabs)
            {
                tab.DeselectAllItems();
                foreach (var item in tab.GetComponentsInChildren<ItemPresenter>())
                    if (item.Data == itemData)
                        item.ShowSelection();
            }
        }

        public void ExitShop()
        {
            _shopScrennData.ExitShop();
        }

        /// <summary>
        /// This sets the balance to value; it does not add to it.
        /// </summary>
        public void ApplyChangeToMoneyAmount(int value)
        {
            DataManager.Data.Player.MoneyAmount = value;
        }

        /// <summary>
        /// These flags are static, so blocking affects every instance of each button type.
        /// </summary>
        public void BlockAllButtons()
        {
            SettingsMenuButton.IsBlocked = true;
            WeaponsButton.IsBlocked = true;
            ExitButton.IsBlocked = true;
        }

        public void UnblockAllButtons()
        {
            SettingsMenuButton.IsBlocked = false;
            WeaponsButton.IsBlocked = false;
            ExitButton.IsBlocked = false;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }
    }
}
