/*
 * Describes a platform target: its transforms, a settable death height, activation and status
 * flags, removal, and an event named BecameUnacceptable.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    public interface IPlatformTarget
    {
        event Action BecameUnacceptable;

        Transform SensitivePart { get; }

        Transform Transform { get; }

        float DeathHeightThreshold { get; set; }

        bool Activated { get; }

        bool Acceptable { get; }

        bool IsTargeted { get; }

        bool IsDestroying { get; }

        void Activate();

        void Remove();
    }
}
