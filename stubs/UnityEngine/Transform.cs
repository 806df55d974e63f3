// Stand-in for UnityEngine.Transform and RectTransform: parent/children, local and world
// position, rotation and scale, Find by path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        /// <summary>Kept normalized, as Unity does with the rotation it is given.</summary>
        public Quaternion localRotation { get => localRot; set => localRot = value.normalized; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentTf == null ? localPos : parentTf.TransformPoint(localPos);
            set => localPos = parentTf == null ? value : parentTf.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTf == null ? localRot : parentTf.rotation * localRot;
            set => localRotation = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value;
        }
        public Vector3 lossyScale => parentTf == null ? localScl : Vector3.Scale(parentTf.lossyScale, localScl);

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Transform parent { get => parentTf; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentTf != null) t = t.parentTf; return t; } }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub, whereas Unity reorders it among the
            // scene's root objects.
            if (parentTf == null) return;
            parentTf.children.Remove(this);
            parentTf.children.Insert(Mathf.Clamp(index, 0, parentTf.children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTf) if (t == p) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTf) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            parentTf?.children.Remove(this);
            parentTf = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
            }
            Engine.HierarchyChanged(gameObject, wasActive);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTf == null ? v : parentTf.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTf != null) p = parentTf.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 t) => Translate(t, Space.Self);
        public void Translate(Vector3 t, Space space) => position += space == Space.Self ? rotation * t : t;
        public void Rotate(float x, float y, float z, Space space) => Rotate(new Vector3(x, y, z), space);
        public void Rotate(Vector3 euler, Space space)
        {
            var q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (var t in SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        /// <summary>
        /// This stub also searches inactive objects, whereas Unity's GetComponentInParent without
        /// includeInactive skips components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = this; t != null; t = t.parentTf)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal void CopyFrom(Transform o) { localPos = o.localPos; localRot = o.localRot; localScl = o.localScl; }
    }

    /// <summary>UI transform: anchors and size are plain values; anchoredPosition is the local x/y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 offsetMax;
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        internal void CopyRect(RectTransform o)
        {
            anchorMin = o.anchorMin; anchorMax = o.anchorMax; sizeDelta = o.sizeDelta;
            offsetMax = o.offsetMax;
        }
    }
}
