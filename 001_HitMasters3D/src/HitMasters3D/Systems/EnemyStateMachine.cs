using HitMasters3D.Presenter;

namespace HitMasters3D.Systems
{
    /// <summary>
    /// Passes itself as T, so its states see a typed EnemyPresenter.
    /// </summary>
    public class EnemyStateMachine : StateMachine<EnemyStateMachine>
    {
        public EnemyPresenter EnemyPresenter { get; private set; }
    }
}
