/*
 * Declares one contract: presenters that can be switched off through TurnOf.
 */
namespace Construction_Main
{
    public interface IInteractablePresenter
    {
        void TurnOf();
    }
}
