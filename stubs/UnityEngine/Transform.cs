// Stand-in for Unity's Transform and RectTransform (UnityEngine): hierarchy, sibling order, Find,
// local/world position, rotation and scale (world = parent world + parent rotation * (parent scale * local)).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        internal RectTransform ToRect()
        {
            var r = new RectTransform { go = go, parentT = parentT, children = children, localPosition = localPosition, localRotation = localRotation, localScale = localScale };
            foreach (Transform c in children) c.parentT = r;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            StubPlayer.all.Remove(this);
            StubPlayer.all.Add(r);
            return r;
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Detach();
            parentT = p;
            AttachAt(SiblingCount());
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            StubPlayer.Sync(go);
        }
        internal void Detach() { if (parentT != null) parentT.children.Remove(this); else StubPlayer.roots.Remove(go); }
        void AttachAt(int i)
        {
            if (parentT != null) parentT.children.Insert(i, this);
            else if (!go.isAsset) StubPlayer.roots.Insert(i, go);
        }
        int SiblingCount() { return parentT != null ? parentT.children.Count : StubPlayer.roots.Count; }
        public void SetSiblingIndex(int index)
        {
            Detach();
            AttachAt(Math.Max(0, Math.Min(index, SiblingCount())));
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // "a/b" paths; inactive children too. On a placeholder a missing child is made blank.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null)
                {
                    if (!t.go.isPlaceholder) return null;
                    next = StubPlayer.Placeholder(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }
        internal Transform FindStrict(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        [Obsolete("FindChild has been deprecated. Use Find instead")]
        public Transform FindChild(string n) { return Find(n); }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        /// <summary>
        /// lossyScale is internal here but public in Unity, and it only multiplies local scales up
        /// the parent chain, ignoring rotation, which Unity's value takes into account.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { Vector3 p = parentT == null ? Vector3.one : parentT.lossyScale; return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

        /// <summary>
        /// TransformPoint and InverseTransformPoint are internal in this stub, while Unity makes
        /// both public.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0, 1, 0)); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 f = worldPosition - position;
            if (f.x != 0f || f.y != 0f || f.z != 0f) rotation = Quaternion.LookRotation(f, worldUp);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            // Here anchoredPosition is just the x and y of localPosition. Unity measures it from
            // the anchors within the parent rect, so the two differ once the anchors are moved.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 offsetMin
        {
            // No code reads anchorMin or anchorMax, so offsetMin and offsetMax never take the
            // anchors into account as Unity's do.
            get { return new Vector2(localPosition.x - sizeDelta.x * pivot.x, localPosition.y - sizeDelta.y * pivot.y); }
            set
            {
                Vector2 o = offsetMin;
                float dx = value.x - o.x, dy = value.y - o.y;
                sizeDelta = new Vector2(sizeDelta.x - dx, sizeDelta.y - dy);
                anchoredPosition = new Vector2(localPosition.x + dx * (1f - pivot.x), localPosition.y + dy * (1f - pivot.y));
            }
        }
        public Vector2 offsetMax
        {
            get { return new Vector2(localPosition.x + sizeDelta.x * (1f - pivot.x), localPosition.y + sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 o = offsetMax;
                float dx = value.x - o.x, dy = value.y - o.y;
                sizeDelta = new Vector2(sizeDelta.x + dx, sizeDelta.y + dy);
                anchoredPosition = new Vector2(localPosition.x + dx * pivot.x, localPosition.y + dy * pivot.y);
            }
        }
    }
}
