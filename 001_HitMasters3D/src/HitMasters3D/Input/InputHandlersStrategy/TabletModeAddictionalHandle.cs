using Controller.Player;
using HitMasters3D.Systems;

namespace HitMasters3D.Input.InputHandlersStrategy
{
    /// <summary>
    /// On a tablet a held pointer keeps throwing, and dragging it moves the aim; view-only input
    /// throws nothing.
    /// </summary>
    public static class TabletModeAddictionalHandle
    {
        public static void HandleInput(float deltaTime, ThrowingSystem throwingSystem)
        {
            if (throwingSystem == null || !TouchPad.PointerActive || PlayerControlController.Instance.Mode == PlayerControlMode.ViewInput)
                return;

            throwingSystem.MoveAim(TouchPad.PointerDelta);
            throwingSystem.Throw();
        }
    }
}
