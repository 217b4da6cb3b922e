namespace Module.Ui
{
    public static class UiConstants
    {
        /// <summary>
        /// Resources path of the dialog settings asset, beside the views storage.
        /// </summary>
        public const string FolderScriptables = "Configuration/Dialog Screen Settings";
    }
}
