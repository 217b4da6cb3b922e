using HitMasters3D.Service;

namespace HitMasters3D
{
    /// <summary>
    /// Short form of the service registry.
    /// </summary>
    public static class Services
    {
        public static T Get<T>() => Context.GetService<T>();
    }
}
