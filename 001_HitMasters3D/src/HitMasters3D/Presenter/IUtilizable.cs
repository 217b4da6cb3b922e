/*
 * Contract for objects exposing one Utilize operation with no arguments or result.
 */
namespace HitMasters3D.Presenter
{
    public interface IUtilizable
    {
        void Utilize();
    }
}
