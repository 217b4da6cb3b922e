/*
 * Turns two public method calls into C# events. RaiseResetingEvent raises
 * ThrowingEventUnderCamera.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Component
{
    public class EventReceiver : MonoBehaviour
    {
        public event Action ThrowingEvent;
        public event Action ThrowingEventUnderCamera;
        
        public void RaiseThrowingEvent()
        {
            ThrowingEvent?.Invoke();
        }
        
        public void RaiseResetingEvent()
        {
            ThrowingEventUnderCamera?.Invoke();
        }
    }
}
