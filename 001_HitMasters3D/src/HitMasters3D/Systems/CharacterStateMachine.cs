using HitMasters3D.Model.CharacterData;
using HitMasters3D.Presenter;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Passes itself as T, so its states see a typed CharacterPresenter.
    /// </summary>
    public class CharacterStateMachine : StateMachine<CharacterStateMachine>
    {
        public CharacterPresenter CharacterPresenter { get; private set; }
    }
}
