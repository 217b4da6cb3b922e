using System.Diagnostics;
using Timers;
using HitMasters3D.Presenter;
using Module.Ui;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace HitMasters3D
{
    // Token: 0x02000048 RID: 72
    public partial class GameEventsManager : MonoBehaviour, ITickable
    {
    }
}
