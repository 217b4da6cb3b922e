/*
 * Keeps track of the active screens, creating them from prefabs in ViewsStorage or reusing one
 * already shown under the same key. ShowScreen attaches a hide-begin callback that tells every
 * IShowStateListener screen which key is hiding, then sets the data and shows the screen. Screens
 * leave activeScreens when they are destroyed after their hide animation, through a dialog's
 * hide-end callback, or at once in HideScreenImmediately. Awake must run before any other call,
 * because it sets Instance and loads the storage and dialog settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Module.Ui
{
    public class UiScreenManager : MonoBehaviour
    {
        [SerializeField, Header("Initialized in Boot scene only")]
        private EventSystem eventSystemPrefab = null;

        [SerializeField, Header("Initialized in Boot scene only")]
        private Camera uiCamera = null;

        private ViewsStorage viewsStorage = null;

        private DialogScreenSettings dialogPopupSettings = null;

        private readonly List<AnimatedScreen> activeScreens = new List<AnimatedScreen>();

        public static UiScreenManager Instance { get; private set; } = null;

        public Camera UiCamera => uiCamera;

        private void Awake()
        {
            // Each Awake overwrites Instance, so the last manager to wake is the one other code
            // reaches.
            Instance = this;

            Instantiate(eventSystemPrefab);

            viewsStorage = Resources.Load<ViewsStorage>(ViewsStorage.AssetPath);
            dialogPopupSettings = Resources.Load<DialogScreenSettings>(DialogScreenSettings.AssetPath);
        }

        public AnimatedScreen ShowDialogScreen(DialogScreenType dialogScreenType)
        {
            var settings = dialogPopupSettings.FindSettings(dialogScreenType);

            // Only the texts are copied, and type stays at its default. If FindSettings found
            // nothing, settings is null and this line throws.
            DialogScreenSettings.Data data = new DialogScreenSettings.Data() { headerText = settings.headerText, bodyText = settings.bodyText };

            // The as-cast yields null if the Dialog prefab is not a DialogScreen, and the next
            // line then throws.
            var dialog = ShowScreen(ModuleScreenKey.Dialog, data) as DialogScreen;
            dialog.SetHideEndCallback((hidedView) =>
            {
                activeScreens.Remove(dialog);
            });
            return dialog;
        }

        public AnimatedScreen ShowScreen(string key, object data)
        {
            var screenPrefab = GetScreenPrefab(key);

            AnimatedScreen screenToShow = GetActiveScreen<AnimatedScreen>(key);

            if (screenToShow == null)
            {
                screenToShow = Instantiate(screenPrefab, transform);

                screenToShow.Initialize();

                activeScreens.Add(screenToShow);
            }

            // Attaches to the screen shown, a new one or a reused one.
            screenToShow.SetHideBeginCallback((hidedView) =>
            {
                // Walks from newest to oldest. With activeScreens holding A, B and C, C is
                // notified first, then B, then A, and this includes the hiding screen itself if it
                // is a listener.
                for (int i = activeScreens.Count - 1; i >= 0; i--)
                {
                    var listener = activeScreens[i] as IShowStateListener;

                    if (listener != null)
                    {
                        listener.OnShowStateListener(screenToShow.ScreenKey);
                    }
                }
            });

            // Data is set before Show so the content is in place when the show animation starts.
            screenToShow.SetData(data);
            screenToShow.Show();

            return screenToShow;
        }

        public void HideScreen(string key, [Optional] Action<AnimatedView> callback)
        {
            AnimatedScreen screenToHide = GetActiveScreen<AnimatedScreen>(key);

            if (screenToHide == null)
                return;

            if (callback != null)
            {
                screenToHide.SetHideEndCallback(callback);
            }

            // The screen stays in activeScreens until its hide ends and destroys it; only
            // HideScreenImmediately removes it at once.
            screenToHide.Hide();
        }

        public void HideScreenImmediately(string key)
        {
            AnimatedScreen screenToHide = GetActiveScreen<AnimatedScreen>(key);

            if (screenToHide == null)
                return;

            screenToHide.HideImmediately();

            // The Destroy issued from EndHide takes effect at the end of the frame, so
            // Deinitialize still runs on a live object.
            screenToHide.Deinitialize();

            activeScreens.Remove(screenToHide);
        }

        public bool IsScreenActive(string key)
        {
            return GetActiveScreen<AnimatedScreen>(key) != null;
        }

        public T GetActiveScreen<T>(string key) where T : AnimatedScreen
        {
            // Screens destroyed at the end of their hide leave the list first.
            activeScreens.RemoveAll(screen => screen == null);
            // Returns the first screen with the key, or null if there is none or if that screen is
            // not a T.
            return activeScreens.Find((e) => e.ScreenKey == key) as T;
        }

        private AnimatedScreen GetScreenPrefab(string key)
        {
            return viewsStorage.GetScreen(key);
        }
    }
}
