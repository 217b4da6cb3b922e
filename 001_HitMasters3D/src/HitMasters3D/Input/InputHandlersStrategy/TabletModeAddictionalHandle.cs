using HitMasters3D.Systems;

namespace HitMasters3D.Input.InputHandlersStrategy
{
    /// <summary>
    /// On a tablet a held pointer keeps throwing, and dragging it moves the aim.
    /// </summary>
    public static class TabletModeAddictionalHandle
    {
        public static void HandleInput(float deltaTime, ThrowingSystem throwingSystem)
        {
            if (throwingSystem == null || !TouchPad.PointerActive)
                return;

            throwingSystem.MoveAim(TouchPad.PointerDelta);
            throwingSystem.Throw();
        }
    }
}
