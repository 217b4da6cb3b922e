// Stand-in for the Unity engine: scenes (registered build callbacks) and SceneManager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single = 0, Additive = 1 }

public struct Scene
{
    readonly int m_Handle;
    internal Scene(int handle) => m_Handle = handle;
    public string name => Scenes.Get(m_Handle)?.name;
    public int buildIndex => Scenes.Get(m_Handle)?.buildIndex ?? -1;
}

public static class SceneManager
{
    sealed class Load { public string name; public LoadSceneMode mode; public AsyncOperation op; }
    static readonly List<Load> s_Pending = new();
    static bool s_RuntimeInitDone;

    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene() { Scenes.TargetScene(); return new Scene(Scenes.s_Active.handle); }

    public static void LoadScene(string sceneName)
    {
        Host.Enter();
        if (!Known(sceneName)) return;
        var l = new Load { name = sceneName, mode = LoadSceneMode.Single };
        // Outside a frame the scene is built during the call, while Unity always finishes
        // LoadScene in the next frame.
        if (Engine.s_InFrame) s_Pending.Add(l); else Run(l);
    }
    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        Host.Enter();
        if (!Known(sceneName)) return null;
        var l = new Load { name = sceneName, mode = mode, op = new AsyncOperation() };
        Host.AddTicker(() =>
        {
            // Progress rises by a fixed 0.3 per tick up to 0.9 whatever the scene, while Unity's
            // progress follows the real loading.
            if (l.op.progress < 0.9f) l.op.progress = Math.Min(l.op.progress + 0.3f, 0.9f);
            else if (l.op.allowSceneActivation) { s_Pending.Add(l); return false; }
            return true;
        });
        return l.op;
    }

    static bool Known(string name)
    {
        if (name != null && Scenes.s_Registered.ContainsKey(name)) return true;
        Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings (Host.RegisterScene).");
        return false;
    }

    internal static void RunPending()
    {
        while (s_Pending.Count > 0) { var l = s_Pending[0]; s_Pending.RemoveAt(0); Run(l); }
    }

    static void Run(Load l)
    {
        var (index, build) = Scenes.s_Registered[l.name];
        if (l.mode == LoadSceneMode.Single)
        {
            foreach (var go in Engine.Roots())
                if (go.m_Scene != Scenes.AssetHandle && (Scenes.s_DontDestroy == null || go.m_Scene != Scenes.s_DontDestroy.handle)) Engine.DestroyNow(go);
            Scenes.s_Loaded.Clear(); Scenes.s_Active = null;
        }
        var data = Scenes.New(l.name, index);
        Scenes.s_Loaded.Add(data);
        if (Scenes.s_Active == null) Scenes.s_Active = data;
        bool first = !s_RuntimeInitDone;
        s_RuntimeInitDone = true;
        if (first) RuntimeInit(RuntimeInitializeLoadType.BeforeSceneLoad);
        var prev = Scenes.s_Building;
        Scenes.s_Building = data;
        Engine.BeginBatch();
        try { build?.Invoke(); }
        finally { Scenes.s_Building = prev; Engine.EndBatch(); }
        sceneLoaded?.Invoke(new Scene(data.handle), l.mode);
        if (first) RuntimeInit(RuntimeInitializeLoadType.AfterSceneLoad);
        l.op?.Finish();
    }

    // Calls the [RuntimeInitializeOnLoadMethod] static methods of the assemblies built against the stand-in.
    static void RuntimeInit(RuntimeInitializeLoadType type)
    {
        // Only the BeforeSceneLoad and AfterSceneLoad passes run, on the first scene load, so
        // methods marked with Unity's other load types are never called here.
        string me = typeof(Object).Assembly.GetName().Name;
        bool Uses(Assembly a) => a.GetName().Name == me || a.GetReferencedAssemblies().Any(n => n.Name == me);
        var asms = AppDomain.CurrentDomain.GetAssemblies().Where(Uses).ToList();
        for (int i = 0; i < asms.Count; i++)
            foreach (var r in asms[i].GetReferencedAssemblies())
                try { var la = Assembly.Load(r); if (Uses(la) && !asms.Contains(la)) asms.Add(la); } catch { }
        foreach (var t in asms.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } }))
            foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == type && m.GetParameters().Length == 0)
                    try { m.Invoke(null, null); } catch (TargetInvocationException e) { Messages.LogException(e.InnerException); }
    }

    internal static void Reset()
    {
        s_Pending.Clear(); s_RuntimeInitDone = false;
        sceneLoaded = null;
        Scenes.s_Registered.Clear(); Scenes.s_Loaded.Clear();
        Scenes.s_Active = Scenes.s_Building = Scenes.s_DontDestroy = null;
    }
}
