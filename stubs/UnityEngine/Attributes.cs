// Stand-in for the Unity engine: the attributes scripts put on their classes, fields and methods.
using System;
using static System.AttributeTargets;

namespace UnityEngine;

[AttributeUsage(Field)] public sealed class SerializeField : Attribute { }
/// <summary>
/// Header, Tooltip, Min and ContextMenu discard their arguments here; Unity's versions keep them.
/// </summary>
[AttributeUsage(Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
[AttributeUsage(Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
[AttributeUsage(Field | Class, AllowMultiple = true)] public class SpaceAttribute : Attribute { }
[AttributeUsage(Field)] public sealed class MinAttribute : Attribute { public MinAttribute(float min) { } }
[AttributeUsage(Class)] public sealed class ExecuteInEditMode : Attribute { }
[AttributeUsage(Method, AllowMultiple = true)]
public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } public ContextMenu(string itemName, bool isValidateFunction) { } }
[AttributeUsage(Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }

[AttributeUsage(Class)]
public class DefaultExecutionOrder : Attribute { public int order { get; } public DefaultExecutionOrder(int order) => this.order = order; }

[AttributeUsage(Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type m_Type;
    public RequireComponent(Type requiredComponent) => m_Type = requiredComponent;
}

public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1 }
[AttributeUsage(Method)]
public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
{
    public RuntimeInitializeLoadType loadType { get; }
    public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) => this.loadType = loadType;
}
