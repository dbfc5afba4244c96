// Plain stand-in for the engine (UnityEngine): the inspector and serializer attributes the scripts carry.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Header and Range drop their arguments; Unity's keep them as fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
    public class ExecuteInEditMode : Attribute { }
}
