namespace HitMasters.Components
{
    /// <summary>
    /// Readies a model placed for presentation; answers whether it did.
    /// </summary>
    public interface IModelComponentConfigurator
    {
        bool InitComponent();
    }
}
