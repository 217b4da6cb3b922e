// Stand-in for the Unity engine: Instantiate, copying serialized fields as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

static class Cloner
{
    sealed class Map : Dictionary<object, object> { public Map() : base(ReferenceEqualityComparer.Instance) { } }

    internal static Object Clone(Object original, Transform parent, bool worldStays)
    {
        Host.Enter();
        if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        if (original is not GameObject && original is not Component)
        {
            var map0 = new Map();
            var copy = Blank(original, map0);
            CopyFields(original, copy, map0, 0);
            copy.m_Name = original.m_Name + "(Clone)";
            (copy as ScriptableObject)?.Wake();
            return copy;
        }
        var srcRoot = original as GameObject ?? ((Component)original).m_GameObject;
        var map = new Map();
        var pairs = new List<(Object src, Object dst)>();
        int scene = parent != null ? parent.m_GameObject.m_Scene : Scenes.TargetScene();
        Engine.BeginBatch();
        try
        {
            var dstRoot = CopyObject(srcRoot.m_Transform, scene, map, pairs);
            foreach (var (src, _) in pairs.ToArray())
                if (src is Component c)
                    foreach (var owned in c.OwnedObjects())
                        if (owned != null && !map.ContainsKey(owned)) pairs.Add((owned, Blank(owned, map)));
            foreach (var (src, dst) in pairs) { CopyFields(src, dst, map, 0); if (src is ScriptableObject) dst.m_Name = src.m_Name; }
            dstRoot.m_Name = srcRoot.name + "(Clone)";
            var t = dstRoot.m_Transform; var st = srcRoot.m_Transform;
            if (parent == null || worldStays) { t.m_LocalPosition = st.position; t.m_LocalRotation = st.rotation; t.m_LocalScale = st.lossyScale; }
            if (parent != null) t.SetParent(parent, worldStays);
        }
        finally { Engine.EndBatch(); }
        return (Object)map[original];
    }

    static GameObject CopyObject(Transform src, int scene, Map map, List<(Object, Object)> pairs)
    {
        var sgo = src.m_GameObject;
        var go = new GameObject(sgo.name, scene) { layer = sgo.layer, tag = sgo.tag };
        go.m_ActiveSelf = sgo.m_ActiveSelf;
        map[sgo] = go;
        foreach (var c in sgo.m_Components)
        {
            Component dc = c is Transform ? (c is RectTransform ? go.ReplaceTransform() : go.m_Transform) : go.AddRaw(c.GetType());
            map[c] = dc; pairs.Add((c, dc));
        }
        foreach (var ch in src.m_Children)
        {
            var cgo = CopyObject(ch, scene, map, pairs);
            cgo.m_Transform.m_Parent = go.m_Transform; go.m_Transform.m_Children.Add(cgo.m_Transform);
        }
        return go;
    }

    static Object Blank(Object src, Map map)
    {
        var o = (Object)Activator.CreateInstance(src.GetType(), true);
        map[src] = o;
        return o;
    }

    // the serializer's rules
    static readonly Dictionary<Type, FieldInfo[]> s_Fields = new();

    internal static FieldInfo[] SerializedFields(Type type)
    {
        lock (s_Fields)
        {
            if (s_Fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    bool marked = f.IsDefined(typeof(SerializeField), false);
                    if (!(marked || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)))) continue;
                    if (Serializable(f.FieldType)) list.Add(f);
                }
            return s_Fields[type] = list.ToArray();
        }
    }

    static bool Serializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer || t == typeof(object)) return false;
        // Arrays of arrays and lists of lists pass this check and are copied, unlike Unity, whose
        // serializer copies no nested collection.
        if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
        // Every struct counts as serializable here, unlike Unity, which needs [Serializable] on a
        // user-defined struct before it copies its fields.
        if (t.IsValueType) return !t.IsGenericTypeDefinition;
        return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly != typeof(object).Assembly
            && !(t.Namespace ?? "").StartsWith("System");
    }

    static void CopyFields(object src, object dst, Map map, int depth)
    {
        foreach (var f in SerializedFields(src.GetType()))
            f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
    }

    static object CopyValue(object v, Type ft, Map map, int depth)
    {
        if (v == null)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(ft) || depth >= 7 || ft.IsAbstract) return null;
            return NewInstance(ft);
        }
        if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
        var t = v.GetType();
        if (t.IsPrimitive || t.IsEnum || v is string) return v;
        if (v is Array a)
        {
            var et = t.GetElementType();
            var na = Array.CreateInstance(et, a.Length);
            for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
            return na;
        }
        if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var et = t.GetGenericArguments()[0];
            var nl = (IList)Activator.CreateInstance(t);
            foreach (var e in list) nl.Add(CopyValue(e, et, map, depth + 1));
            return nl;
        }
        if (depth >= 10) return null;
        if (t.IsValueType) { object box = v; CopyFields(v, box, map, depth + 1); return box; }
        if (!Serializable(t)) return null;
        var inst = NewInstance(t);
        CopyFields(v, inst, map, depth + 1);
        return inst;
    }

    static object NewInstance(Type t)
    {
        if (t.IsValueType) return Activator.CreateInstance(t);
        return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
    }
}
