using HitMasters3D.Presenter;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Passes itself as T, so its states see a typed CharacterPresenter.
    /// </summary>
    public class CharacterStateMachine : StateMachine<CharacterStateMachine>
    {
        public CharacterPresenter CharacterPresenter { get; private set; }

        public CharacterStateMachine(CharacterPresenter characterPresenter)
        {
            CharacterPresenter = characterPresenter;
        }

        /// <summary>
        /// Starts the machine afresh: a state left from an earlier activation is stopped.
        /// </summary>
        public void Init()
        {
            StopActiveState();
        }
    }
}
