// Stand-in for the Unity engine: the main-thread SynchronizationContext (posts run in the frame loop).
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine;

sealed class FrameSyncContext : SynchronizationContext
{
    readonly ConcurrentQueue<(SendOrPostCallback, object)> m_Queue = new();
    internal int m_Thread = -1;

    public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));
    public override void Send(SendOrPostCallback d, object state)
    {
        if (Thread.CurrentThread.ManagedThreadId == m_Thread) { d(state); return; }
        using var done = new ManualResetEventSlim();
        m_Queue.Enqueue((s => { try { d(s); } finally { done.Set(); } }, state));
        done.Wait();
    }
    public override SynchronizationContext CreateCopy() => this;

    // Runs the callbacks queued before this call (later ones wait for the next frame).
    internal void Run()
    {
        for (int n = m_Queue.Count; n > 0 && m_Queue.TryDequeue(out var item); n--)
        {
            try { item.Item1(item.Item2); }
            catch (System.Exception e) { Messages.LogException(e); }
        }
    }
    internal void Clear() { while (m_Queue.TryDequeue(out _)) { } }
}
