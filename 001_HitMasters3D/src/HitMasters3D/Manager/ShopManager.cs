using UnityEngine;

namespace HitMasters3D.Manager
{
    public class ShopManager : MonoBehaviour
    {
        public static ShopManager Instance;

        /// <summary>
        /// This stays null until Start runs, so ExitShop called earlier throws.
        /// </summary>
        private ShopScreenData _shopScrennData;

        private void Awake()
        {
            Instance = SingletonExtension.Singleton(Instance, gameObject);
        }

        private void Start()
        {
            DataManager.Data.Player.CurrentGun = 0;
            DataManager.Data.Player.CurrentKnife = 0;
            DataManager.Data.Player.CurrentSkin = 0;
            DataManager.Data.Player.CurrentScene = 1;
            DataManager.Data.Player.MoneyAmount = 99999;

            _shopScrennData = new ShopScreenData();
            // Init receives Camera.main, which is null without a camera tagged MainCamera.
            _shopScrennData.Init(Camera.main);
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
        }
    }
}
