// Stand-in for the Unity engine: Animator with named states of a given length and their StateMachineBehaviours.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine;

public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

public struct AnimatorStateInfo { }

public abstract class StateMachineBehaviour : ScriptableObject
{
    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
}

public class Animator : Behaviour
{
    [Serializable]
    sealed class State { public string name; public float length; public StateMachineBehaviour[] behaviours; }

    [SerializeField] List<State> m_States = new();
    readonly Dictionary<int, object> m_Params = new();
    readonly List<int> m_Triggers = new();
    State m_Current;
    float m_Time;

    [field: SerializeField] public AnimatorUpdateMode updateMode { get; set; }

    // Host-side setup: a state entered by the trigger of its name, left after length seconds.
    public void AddState(string name, float length, params StateMachineBehaviour[] behaviours) =>
        m_States.Add(new State { name = name, length = length, behaviours = behaviours ?? Array.Empty<StateMachineBehaviour>() });

    public static int StringToHash(string name)
    {
        uint h = 2166136261;
        foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) h = (h ^ b) * 16777619;
        return (int)h;
    }

    public void SetTrigger(string name) => SetTrigger(StringToHash(name));
    public void SetTrigger(int id) { if (!m_Triggers.Contains(id)) m_Triggers.Add(id); }
    /// <summary>
    /// Parameters are only stored here; in Unity, conditions on them drive transitions, but states
    /// here change only by trigger or when their length runs out.
    /// </summary>
    public void SetBool(int id, bool value) => m_Params[id] = value;
    public void SetInteger(string name, int value) => m_Params[StringToHash(name)] = value;

    internal override IEnumerable<Object> OwnedObjects()
    {
        foreach (var s in m_States) foreach (var b in s.behaviours) yield return b;
    }

    void Call(State s, int which)
    {
        foreach (var b in s.behaviours)
        {
            if (!Object.Alive(b)) continue;
            try
            {
                // Callbacks always get an empty state info and layer 0, where Unity passes the
                // real state and layer.
                if (which == 0) b.OnStateEnter(this, default, 0);
                else if (which == 1) b.OnStateUpdate(this, default, 0);
                else b.OnStateExit(this, default, 0);
            }
            catch (Exception e) { Messages.LogException(e); }
        }
    }

    // One animator update: take a pending trigger of a state's name, else advance the current state.
    internal void Tick()
    {
        foreach (int id in m_Triggers.ToArray())
        {
            var next = m_States.Find(s => StringToHash(s.name) == id);
            if (next == null) continue;
            m_Triggers.Remove(id);
            var prev = m_Current;
            m_Current = null;
            if (prev != null) Call(prev, 2);
            m_Current = next; m_Time = 0f;
            Call(next, 0);
            return;
        }
        if (m_Current == null) return;
        var cur = m_Current;
        Call(cur, 1);
        m_Time += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_Current == cur && m_Time >= cur.length) { m_Current = null; Call(cur, 2); }
    }
}
