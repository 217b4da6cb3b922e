using Module.Ui;

/// <summary>
/// Opens the settings dialog.
/// </summary>
public class SettingsMenuButton : BlockableButton<SettingsMenuButton>
{
    protected override void OnClicked() => UiScreenManager.Instance.ShowScreen(ModuleScreenKey.Settings, null);
}
