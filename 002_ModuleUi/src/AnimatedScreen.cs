namespace Module.Ui
{
    /// <summary>
    /// Base of every screen: shown and hidden by the screen triggers; a screen sets up its buttons
    /// when initialized and tears them down when deinitialized.
    /// </summary>
    public abstract class AnimatedScreen : AnimatedView
    {
        protected override string ShowKey => AnimationKeys.Screen.Show;

        protected override string HideKey => AnimationKeys.Screen.Hide;

        public abstract string ScreenKey { get; }

        public abstract void InitializeButtons();

        public abstract void DeinitializeButtons();

        public override void Initialize()
        {
            base.Initialize();
            InitializeButtons();
        }

        public override void Deinitialize()
        {
            DeinitializeButtons();
            base.Deinitialize();
        }

        /// <summary>
        /// A screen that reads nothing from its data only keeps it.
        /// </summary>
        protected override void OnDataSet(object dataToSet)
        {
            data = dataToSet;
        }
    }
}
