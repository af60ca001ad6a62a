// Stand-in for the game engine (UnityEngine): the transform hierarchy, and the rect transform of UI objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        internal Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 position
        {
            // Scales are multiplied axis by axis and the rotations are applied after. So a rotated
            // object under a non-uniformly scaled ancestor can land on a different point than
            // Unity's matrix product gives.
            get => parentT is null ? localPos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPos);
            set => localPos = parentT is null ? value : Divide(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale, localPos);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        // A zero scale on an axis leaves that axis of the old value.
        static Vector3 Divide(Vector3 v, Vector3 s, Vector3 old) => new Vector3(
            Math.Abs(s.x) < 1e-9f ? old.x : v.x / s.x, Math.Abs(s.y) < 1e-9f ? old.y : v.y / s.y, Math.Abs(s.z) < 1e-9f ? old.z : v.z / s.z);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScl = p is null ? scale : Divide(scale, p.lossyScale, localScl);
            }
            if (wasActive != gameObject.activeInHierarchy) World.ActivationChanged(gameObject, !wasActive);
        }

        /// <summary>
        /// For a root object, this call and SetSiblingIndex do nothing, while Unity also orders
        /// root objects within the scene.
        /// </summary>
        public void SetAsLastSibling() { if (parentT is null) return; parentT.children.Remove(this); parentT.children.Add(this); }
        public void SetSiblingIndex(int index)
        {
            if (parentT is null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) => position += rotation * translation;

        // Turns this plain transform into a rect transform in place, as adding a UI graphic does.
        internal RectTransform BecomeRect()
        {
            var rt = new RectTransform { localPos = localPos, localRot = localRot, localScl = localScl, parentT = parentT };
            rt.children.AddRange(children);
            foreach (var c in children) c.parentT = rt;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = rt;
            var go = gameObject;
            go.components[go.components.IndexOf(this)] = rt;
            rt.gameObject = go;
            go.transform = rt;
            destroyed = true;
            return rt;
        }
    }

    // Anchors and pivot sit at the centre, so anchoredPosition is the local position.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }
    }
}
