/*
 * Lets code subscribe to changes in the active platform's target list by forwarding add and remove
 * to PlatformsManager's own event.
 */
using System;

namespace Controller
{
    public static class ActivePlatformTargetsList
    {
        public static event Action SomethingChanged
        {
            add => PlatformsManager.ActivePlatformTargetsListChanged += value;
            remove => PlatformsManager.ActivePlatformTargetsListChanged -= value;
        }
    }
}
