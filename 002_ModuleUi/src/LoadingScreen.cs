/*
 * Loading screen with no buttons or data that moves itself onto the main canvas when it is
 * created.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Module.Ui
{
    public class LoadingScreen : AnimatedScreen
    {
        public override string ScreenKey => ModuleScreenKey.Loading;

        private void Awake()
        {
            var mainCanvas = GameObject.FindWithTag("MainCanvas");
            transform.SetParent(mainCanvas.transform);
            // The last sibling is drawn last, so the loading screen covers the canvas's other
            // children.
            transform.SetAsLastSibling();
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
}
