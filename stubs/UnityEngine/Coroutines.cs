// Stand-in for the Unity engine: coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class WaitForFixedUpdate { }
public sealed class WaitForEndOfFrame { }
public sealed class WaitForSeconds
{
    internal readonly float m_Seconds;
    public WaitForSeconds(float seconds) => m_Seconds = seconds;
}
/// <summary>
/// Unity's WaitForSecondsRealtime is a CustomYieldInstruction with a public, settable waitTime, but
/// this one has no public members; the coroutine scheduler reads the stored seconds directly and
/// compares them against unscaled time.
/// </summary>
public sealed class WaitForSecondsRealtime
{
    internal readonly float m_Seconds;
    public WaitForSecondsRealtime(float time) => m_Seconds = time;
}

public sealed class Coroutine
{
    internal MonoBehaviour m_Owner;
    internal readonly Stack<IEnumerator> m_Stack = new();
    internal bool m_Done;
    internal Coroutines.Phase m_Phase;
    internal long m_Serial;
    internal double m_Until;
    internal object m_Wait;
    internal Coroutine() { }
}

static class Coroutines
{
    internal enum Phase { Update, Fixed, EndOfFrame }
    static readonly List<Coroutine> s_All = new();
    static readonly long[] s_Serial = new long[3];

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
    {
        Host.Enter();
        if (routine == null) throw new NullReferenceException("routine is null");
        if (!owner.gameObject.activeInHierarchy || owner.m_Destroyed)
        {
            Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
            return null;
        }
        var co = new Coroutine { m_Owner = owner };
        co.m_Stack.Push(routine);
        s_All.Add(co);
        Step(co);
        return co;
    }

    internal static void Stop(MonoBehaviour owner, Coroutine co)
    {
        foreach (var c in s_All)
            if (c.m_Owner == (object)owner && c == (object)co) c.m_Done = true;
    }
    internal static void StopAll(MonoBehaviour owner)
    {
        foreach (var c in s_All) if (c.m_Owner == (object)owner) c.m_Done = true;
    }
    internal static void Reset() { foreach (var c in s_All) c.m_Done = true; s_All.Clear(); }

    static void Step(Coroutine co)
    {
        while (!co.m_Done)
        {
            var top = co.m_Stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception e) { Messages.LogException(e); co.m_Done = true; return; }
            if (co.m_Done) return;
            if (!more)
            {
                co.m_Stack.Pop();
                if (co.m_Stack.Count == 0) { Finish(co); return; }
                continue;
            }
            object y = top.Current;
            if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
            co.m_Wait = y; co.m_Until = 0;
            co.m_Phase = y is WaitForFixedUpdate ? Phase.Fixed : y is WaitForEndOfFrame ? Phase.EndOfFrame : Phase.Update;
            co.m_Serial = co.m_Phase == Phase.Update ? Time.frameCount : s_Serial[(int)co.m_Phase];
            if (y is WaitForSeconds ws) co.m_Until = Time.s_Time + ws.m_Seconds;
            else if (y is WaitForSecondsRealtime wr) co.m_Until = Time.s_Unscaled + wr.m_Seconds;
            return;
        }
    }

    static void Finish(Coroutine co)
    {
        co.m_Done = true;
        foreach (var w in s_All.ToArray()) if (!w.m_Done && w.m_Wait == co) Step(w);
    }

    // Resumes the coroutines waiting on this phase that yielded before it began.
    internal static void Run(Phase phase)
    {
        long serial = phase == Phase.Update ? Time.frameCount : ++s_Serial[(int)phase];
        s_All.RemoveAll(c => c.m_Done);
        foreach (var co in s_All.ToArray())
        {
            if (co.m_Done || co.m_Phase != phase || co.m_Serial >= serial) continue;
            bool ready = co.m_Wait switch
            {
                WaitForSeconds => Time.s_Time >= co.m_Until,
                WaitForSecondsRealtime => Time.s_Unscaled >= co.m_Until,
                Coroutine other => other.m_Done,
                AsyncOperation op => op.isDone,
                _ => true,
            };
            if (ready) Step(co);
        }
    }
}
