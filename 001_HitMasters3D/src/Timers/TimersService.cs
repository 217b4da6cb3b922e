using System;
using System.Collections.Generic;
using System.Linq;

namespace Timers
{
    /// <summary>
    /// Delayed operations by key, driven by the frame loop through Tick.
    /// </summary>
    public class TimersService : ITickable
    {
        private class Operation
        {
            public Action Action;
            public float Delay;
            public float TimeLeft;
            public bool Once;
            public bool UnscaledTime;
        }

        private readonly Dictionary<string, Operation> _operations = new Dictionary<string, Operation>();

        /// <summary>
        /// A new operation replaces the one pending under the same key. With once false it repeats
        /// every delay seconds until it is replaced.
        /// </summary>
        public void SetNarrowOperation(string key, Action operation, float delay, bool once = true, bool unscaledTime = false)
        {
            _operations[key] = new Operation { Action = operation, Delay = delay, TimeLeft = delay, Once = once, UnscaledTime = unscaledTime };
        }

        public void Tick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var pair in _operations.ToList())
            {
                var operation = pair.Value;
                operation.TimeLeft -= operation.UnscaledTime ? unscaledDeltaTime : deltaTime;
                if (operation.TimeLeft > 0f)
                    continue;

                if (operation.Once)
                    _operations.Remove(pair.Key);
                else
                    operation.TimeLeft += operation.Delay;

                operation.Action();
            }
        }
    }
}
