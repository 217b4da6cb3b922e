// Stand-in for the Unity engine: the host API that plays the engine's part (frame loop, input, registration).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine;

public static class Host
{
    static readonly FrameSyncContext s_Context = new();
    static readonly List<Func<bool>> s_Tickers = new();
    static double s_FixedAcc;
    static Vector2 s_Pointer;

    internal static void Enter()
    {
        if (SynchronizationContext.Current != s_Context)
        {
            s_Context.m_Thread = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(s_Context);
        }
    }
    internal static void AddTicker(Func<bool> tick) => s_Tickers.Add(tick);

    // A new prefab asset: it and everything under it get no messages and are not found; Instantiate gives live copies.
    public static GameObject Prefab(string name) { Enter(); return new GameObject(name, Scenes.AssetHandle); }

    // Runs build as one batch, as a scene load does: Awake/OnEnable are sent when it ends, in execution order.
    public static void Build(Action build)
    {
        Enter();
        Engine.BeginBatch();
        try { build(); } finally { Engine.EndBatch(); }
    }

    public static void RegisterScene(string name, int buildIndex, Action build) { Enter(); Scenes.Register(name, buildIndex, build); }
    public static void RegisterAsset(string path, Object asset) { Enter(); Resources.s_Assets[path] = asset; }

    // Runs one frame of dt seconds (unscaled).
    public static void Frame(float dt = 1f / 60f)
    {
        Enter();
        if (Engine.s_InFrame) throw new InvalidOperationException("Host.Frame called from inside a frame");
        Engine.s_InFrame = true;
        try
        {
            Time.unscaledDeltaTime = dt; Time.s_Unscaled += dt;
            float delta = dt * Time.timeScale;
            Time.deltaTime = delta; Time.s_Time += delta; Time.frameCount++;
            s_FixedAcc += delta;
            for (int steps = 0; Time.fixedDeltaTime > 0 && s_FixedAcc >= Time.fixedDeltaTime - 1e-6; steps++)
            {
                // Catch-up stops after ten fixed steps and the leftover time is dropped, whereas
                // Unity limits catch-up by Time.maximumDeltaTime rather than by a step count.
                if (steps == 10) { s_FixedAcc = 0; break; }
                s_FixedAcc -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                StartPass();
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Coroutines.Run(Coroutines.Phase.Fixed);
            }
            Time.deltaTime = delta;
            StartPass();
            SendAll("Update");
            Coroutines.Run(Coroutines.Phase.Update);
            s_Context.Run();
            foreach (var t in s_Tickers.ToArray()) if (!t()) s_Tickers.Remove(t);
            foreach (var a in Engine.Running<AI.NavMeshAgent>()) a.Tick();
            foreach (var a in Engine.Running<Animator>()) a.Tick();
            SendAll("LateUpdate");
            Coroutines.Run(Coroutines.Phase.EndOfFrame);
            Engine.FlushDestroys();
            SceneManagement.SceneManager.RunPending();
            Engine.FlushDestroys();
        }
        finally { Engine.s_InFrame = false; }
    }

    public static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) Frame(dt); }

    // Runs frames until done() holds (checked before each frame) or maxFrames ran; realTime sleeps dt per frame.
    public static bool RunUntil(Func<bool> done, int maxFrames, float dt = 1f / 60f, bool realTime = false)
    {
        Enter();
        for (int i = 0; i < maxFrames; i++)
        {
            if (done()) return true;
            if (realTime) Thread.Sleep(TimeSpan.FromSeconds(dt));
            Frame(dt);
        }
        return done();
    }

    static void StartPass()
    {
        foreach (var c in Engine.Components())
            if (Engine.Running(c) && !c.m_Started) { c.m_Started = true; Messages.Send(c, "Start"); }
    }
    static void SendAll(string message)
    {
        foreach (var c in Engine.Components())
            if (c.m_Started && Engine.Running(c) && Messages.Has(c, message)) Messages.Send(c, message);
    }

    // Reports that the application gained or lost focus: OnApplicationFocus(focus) to every live component.
    public static void SetFocus(bool focus)
    {
        Enter();
        foreach (var c in Engine.Components())
            if (c.m_Awoken && !c.m_Destroyed && !c.m_GameObject.IsAsset && c.m_GameObject.activeInHierarchy)
                Messages.Send(c, "OnApplicationFocus", focus);
    }

    // Destroys every object and clears scenes, assets, coroutines, tickers, posts and time.
    public static void Reset()
    {
        Enter();
        Engine.Reset(); Coroutines.Reset(); s_Tickers.Clear(); s_Context.Clear(); Time.Reset(); s_FixedAcc = 0;
        SceneManagement.SceneManager.Reset(); Resources.s_Assets.Clear(); Physics.s_Contacts.Clear(); EventSystem.current = null;
        s_Pointer = Vector2.zero;
        Plugins.MiroTec.SoundManager.s_Instance = null;
    }

    // Sets a field by name as the engine's loader does (walks base classes; finds [field: SerializeField] backing fields).
    public static T Set<T>(T target, string field, object value)
    {
        var f = FindField(target.GetType(), field);
        f.SetValue(target, Convert(value, f.FieldType));
        return target;
    }
    public static T Get<T>(object target, string field) => (T)FindField(target.GetType(), field).GetValue(target);

    static FieldInfo FindField(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = type; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, flags) ?? t.GetField($"<{name}>k__BackingField", flags);
            if (f != null) return f;
        }
        throw new ArgumentException($"{type.FullName} has no field '{name}'");
    }
    static object Convert(object value, Type ft)
    {
        if (value == null || ft.IsInstanceOfType(value)) return value;
        if (value is IEnumerable seq && (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
        {
            var et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
            var l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
            foreach (var e in seq) l.Add(Convert(e, et));
            if (!ft.IsArray) return l;
            var a = Array.CreateInstance(et, l.Count); l.CopyTo(a, 0); return a;
        }
        return ft.IsEnum ? Enum.ToObject(ft, value) : System.Convert.ChangeType(value, ft, CultureInfo.InvariantCulture);
    }

    // Pointer input: each call reaches every enabled component of the (active) target implementing the handler.
    public static void PointerDown(GameObject target, Vector2 position) { s_Pointer = position; Send<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e)); }
    public static void PointerUp(GameObject target, Vector2 position) { s_Pointer = position; Send<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e)); }
    public static void Drag(GameObject target, Vector2 delta)
    {
        s_Pointer += delta;
        Send<IDragHandler>(target, (h, e) => h.OnDrag(e), delta);
    }
    public static void EndDrag(GameObject target) { Send<IEndDragHandler>(target, (h, e) => h.OnEndDrag(e)); }
    public static void Click(GameObject target) => Send<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));
    static void Send<T>(GameObject target, Action<T, PointerEventData> call, Vector2 delta = default)
    {
        Enter();
        var e = new PointerEventData { position = s_Pointer, delta = delta };
        if (Object.Alive(target) && target.activeInHierarchy)
            foreach (var c in target.m_Components.ToArray())
                if (c is T h && (c is not Behaviour b || b.enabled)) call(h, e);
    }
}
