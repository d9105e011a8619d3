// Stand-in for Unity's engine API (headless; no renderer): Transform hierarchy with local and world values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// There is no public localRotation property here, unlike Unity's Transform, which exposes
        /// one.
        /// </summary>
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : Quaternion.Mul(parentTransform.rotation, localRot);
            set => localRot = parentTransform == null ? value : Quaternion.Mul(parentTransform.rotation.Inverse, value);
        }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);
        public Vector3 forward => rotation.Rotate(new Vector3(0f, 0f, 1f));
        public Vector3 right => rotation.Rotate(new Vector3(1f, 0f, 0f));
        public Vector3 up => rotation.Rotate(new Vector3(0f, 1f, 0f));

        public Vector3 TransformPoint(Vector3 p)
        {
            var r = localPos + localRot.Rotate(Vector3.Scale(localScl, p));
            return parentTransform == null ? r : parentTransform.TransformPoint(r);
        }

        /// <summary>
        /// This is internal here, whereas Unity's Transform.InverseTransformPoint is public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            var r = localRot.Inverse.Rotate((parentTransform == null ? world : parentTransform.InverseTransformPoint(world)) - localPos);
            return new Vector3(Div(r.x, localScl.x), Div(r.y, localScl.y), Div(r.z, localScl.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void SetParent(Transform parent) => SetParent(parent, true);

        // With worldPositionStays the world position, rotation and scale are kept.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent is object && parent.destroyed) parent = null;
            for (var t = parent; t != null; t = t.parentTransform)
                if (t == this) { Debug.LogError("SetParent: a transform cannot become a child of itself."); return; }
            bool wasActive = owner.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool nowActive = owner.activeInHierarchy;
            if (wasActive != nowActive) Engine.Propagate(owner, nowActive);
        }
    }
}
