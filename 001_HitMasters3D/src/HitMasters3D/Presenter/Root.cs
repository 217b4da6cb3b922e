/*
 * Sets up the level scene. Awake finds the touch pad, creates a PlayerInputRouter on a new object,
 * collects every enemy and hostage presenter, and initializes the serialized player presenter with
 * the router. Execution order -500 runs this Awake ahead of scripts with a later order. Start then
 * hands the player to each enemy and hostage. Every frame, Update polls the global win and fail
 * flags and switches the game state. Context menu entries open the dialog and loading UI from the
 * editor.
 */
using HitMasters3D.Configs;
using HitMasters3D.Input;
using Module.Features;
using Module.MarketingSDK;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    [DefaultExecutionOrder(-500)]
    public class Root : MonoBehaviour
    {
        [SerializeField] private PlayerPresenter playerPresenter;

        private TouchPad _playerControlTouchPad;
        private PlayerPresenter _playerPresenter;
        private EnemyPresenter[] _enemyPresenters;
        private HostagePresenter[] _hostagePresenters;

        private PlayerInputRouter _playerInputRouter;

        private void Awake()
        {
            _playerControlTouchPad = FindObjectOfType<TouchPad>();
            // The router has to exist and be bound to the touch pad before the player presenter
            // receives it.
            _playerInputRouter = new GameObject("PlayerInputRouter").AddComponent<PlayerInputRouter>();
            _playerInputRouter.Init(_playerControlTouchPad);
            _enemyPresenters = FindObjectsOfType<EnemyPresenter>();
            _hostagePresenters = FindObjectsOfType<HostagePresenter>();
            playerPresenter.Init(_playerInputRouter);
            _playerPresenter = playerPresenter;
        }

        /// <summary>
        /// Enemies and hostages are set up in Start, after every Awake, so the player presenter
        /// they receive is already initialized.
        /// </summary>
        public void Start()
        {
            foreach (var enemyPresenter in _enemyPresenters)
                enemyPresenter.Init(_playerPresenter);

            foreach (var hostagePresenter in _hostagePresenters)
                hostagePresenter.Init(_playerPresenter);
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        private void Update()
        {
            // Win is checked first, so Gold is chosen when both flags are set. This branch
            // switches on every frame the flag holds, because it has no current-state check like
            // the Lose branch.
            if (Global.Instance.Config.IsPlayerWinState)
            {
                Global.Instance.GameStateSwitcher.SwitchGameState(Module.Shared.GameStateType.Gold);
            }
            else if (Global.Instance.Config.IsPlayerFailState)
            {
                // The guard keeps Lose from being switched again each frame once it is active.
                if (GameStateSwitcher.Instance.GameStateInfo.CurrentGameState != Module.Shared.GameStateType.Lose)
                    GameStateSwitcher.Instance.SwitchGameState(Module.Shared.GameStateType.Lose);
            }
        }

        [ContextMenu(nameof(ShowDialog))]
        private void ShowDialog()
        {
            Global.Instance.UIManager.ShowUI(Global.Instance.UIManager.GUIDialogController);
        }

        [ContextMenu(nameof(ShowLoading))]
        private void ShowLoading()
        {
            Global.Instance.UIManager.ShowUI(Global.Instance.UIManager.GUILoadingController);
        }
    }
}
