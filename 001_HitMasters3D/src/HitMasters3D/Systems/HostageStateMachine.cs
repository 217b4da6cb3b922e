/*
 * State machine for a hostage, whose states reach the hostage's presenter through the
 * HostagePresenter property.
 */
using HitMasters3D.Presenter;

namespace HitMasters3D.Systems
{
    public class HostageStateMachine : StateMachine<HostageStateMachine>
    {
        public HostagePresenter HostagePresenter { get; private set; }

        public HostageStateMachine(HostagePresenter hostagePresenter)
        {
            HostagePresenter = hostagePresenter;
        }
    }
}
