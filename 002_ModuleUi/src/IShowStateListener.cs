namespace Module.Ui
{
    /// <summary>
    /// An active screen told by UiScreenManager when another screen begins to hide.
    /// </summary>
    public interface IShowStateListener
    {
        void OnShowStateListener(string screenKey);
    }
}
