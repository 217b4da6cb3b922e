namespace HitMasters3D.Presenter
{
    /// <summary>
    /// The player of the football levels, where enemies stay in the scene and always take damage.
    /// </summary>
    public class FootballPlayerPresenter : PlayerPresenter
    {
    }
}
