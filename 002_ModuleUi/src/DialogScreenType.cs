namespace Module.Ui
{
    /// <summary>
    /// The kinds of dialog; their header and body come from the DialogScreenSettings asset.
    /// </summary>
    public enum DialogScreenType
    {
    }
}
