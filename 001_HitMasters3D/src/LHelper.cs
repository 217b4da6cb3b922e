using Controller.Player;
using HitMasters3D.Controller;
using HitMasters3D.Manager;
using Module.Ui;

public static class LHelper
{
    /// <summary>
    /// Loads the active scene again, as a newly loaded level: the lose screen goes, the player is
    /// whole and its first tap throws.
    /// </summary>
    public static void RestartGame()
    {
        UiScreenManager.Instance.HideScreen(ModuleScreenKey.LoseMenu);
        GameController.Instance.ReturnGameToDefault();
        PlayerControlController.Instance.Mode = PlayerControlMode.Control;
        ScenesLoader.Instance.RestartActive();
    }
}
