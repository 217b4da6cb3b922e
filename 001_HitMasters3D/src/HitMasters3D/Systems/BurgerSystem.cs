namespace HitMasters3D.Systems
{
    /// <summary>
    /// The shop items' events on the event bus.
    /// </summary>
    public static class BurgerSystem
    {
        /// <summary>
        /// Raised when the shop has unlocked an item.
        /// </summary>
        public class ItemsUpdated
        {
        }
    }
}
