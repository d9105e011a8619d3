// Stand-in for Unity's engine API (headless; no renderer): Object with destroyed-equals-null, and the attributes.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed, destroyQueued;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }

        // A destroyed object compares equal to null; ?. and ?? do not see this, as in Unity.
        static bool Same(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (a is null || b is null) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => !Same(o, null);
        public override bool Equals(object o) => o is null ? destroyed : o is Object u && Same(this, u);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame; a GameObject takes its children along.
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go is null) return;
            if (go.transform.parentTransform != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || !(includeInactive || go.activeInHierarchy)) continue;
                if (go is T g) return g;
                foreach (var c in go.components)
                    if (c is T t && !c.destroyed) return t;
            }
            return null;
        }
    }

    public enum HideFlags { DontSave = 52 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub, while Unity's RangeAttribute keeps them in its
        /// public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
