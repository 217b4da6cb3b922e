/*
 * Dialog screen that fills its header and body texts from a DialogScreenSettings.Data and asks
 * UiScreenManager to hide it when the close button is pressed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Module.Ui
{
    public class DialogScreen : AnimatedScreen
    {
        [SerializeField]
        protected Button closeButton = null;

        [SerializeField]
        protected TMP_Text headerText = null;

        [SerializeField]
        protected TMP_Text bodyText = null;

        public override string ScreenKey => ModuleScreenKey.Dialog;

        public override void InitializeButtons()
        {
            // Clearing first keeps a single listener if InitializeButtons runs more than once.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() =>
            {
                UiScreenManager.Instance.HideScreen(ScreenKey);
            });
        }

        public override void DeinitializeButtons()
        {
            closeButton.onClick.RemoveAllListeners();
        }

        protected override void OnDataSet(object dataToSet)
        {
            // This is a direct cast: data of any other type throws InvalidCastException, and null
            // fails on the field reads below.
            DialogScreenSettings.Data dialogData = (DialogScreenSettings.Data) dataToSet;

            headerText.text = dialogData.headerText;
            bodyText.text = dialogData.bodyText;
        }
    }
}
