namespace HitMasters3D.Repository
{
    /// <summary>
    /// The shop's sounds; each name is the clip name the sound plug-in plays.
    /// </summary>
    public enum SoundID
    {
        constant_default_store_tab,
        constant_common_store_tab,
        constant_rare_store_tab
    }
}
