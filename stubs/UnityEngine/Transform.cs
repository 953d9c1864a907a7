// Stand-in for Unity's UnityEngine.Transform and RectTransform (not Unity's code): hierarchy and positions as data (no rotation maths).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] internal Vector3 localPos;
        [NonSerialized] internal Vector3 localScl = Vector3.one;
        [NonSerialized] internal Vector3 localEuler;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                    t = t.parentTransform;
                return t;
            }
        }

        public int childCount => children.Count;

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 position
        {
            // Rotation is left out here. In Unity the parent's rotation also turns the local
            // offset, but this stub only scales and shifts it.
            get { return parentTransform == null ? localPos : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return Normalize(localEuler); }
            set { localEuler = value; }
        }

        public Vector3 eulerAngles
        {
            // Unity composes rotations as quaternions. This stub instead adds the parent's Euler
            // angles component by component and wraps each result to 0–360.
            get { return Normalize(parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler); }
            set { localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }

        private static Vector3 Normalize(Vector3 e)
        {
            return new Vector3(Mathf.Repeat(e.x, 360f), Mathf.Repeat(e.y, 360f), Mathf.Repeat(e.z, 360f));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            // Unity's Rotate turns the transform about its local axes. These overloads only add
            // the angles to the stored Euler angles.
            localEuler += new Vector3(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulers)
        {
            localEuler += eulers;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 d = position - this.position, s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // A root always reports 0 here, and SetSiblingIndex does nothing on it. Unity, by
            // contrast, orders root objects within their scene.
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
                return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (t == parent)
                    return true;
            return false;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform)
                return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("SetParent: a transform cannot become a child of its own descendant");
                return;
            }
            bool wasLive = owner.IsLive;
            Vector3 worldPos = position, worldScale = lossyScale, worldEuler = parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                eulerAngles = worldEuler;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            Host.UpdateRootMembership(owner);
            Host.LiveChanged(owner, wasLive);
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPos = other.localPos;
            localScl = other.localScl;
            localEuler = other.localEuler;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        [NonSerialized] private Vector2 size = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            // In Unity this is measured from the anchor reference point. This stub reads and
            // writes the x and y of the local position directly.
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        // Unity: the rect spans the parent's rect between the anchors, plus sizeDelta.
        public Rect rect
        {
            get
            {
                Vector2 parentSize = parentTransform is RectTransform p ? p.rect.size : Vector2.zero;
                float w = parentSize.x * (anchorMax.x - anchorMin.x) + size.x, h = parentSize.y * (anchorMax.y - anchorMin.y) + size.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 parentSize = parentTransform is RectTransform p ? p.rect.size : Vector2.zero;
            if (axis == Axis.Horizontal)
                this.size.x = size - parentSize.x * (anchorMax.x - anchorMin.x);
            else
                this.size.y = size - parentSize.y * (anchorMax.y - anchorMin.y);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Vector3 p = position, s = lossyScale;
            fourCornersArray[0] = p + Vector3.Scale(s, new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = p + Vector3.Scale(s, new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = p + Vector3.Scale(s, new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = p + Vector3.Scale(s, new Vector3(r.xMax, r.yMin, 0f));
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform rt)
            {
                size = rt.size;
                pivot = rt.pivot;
                anchorMin = rt.anchorMin;
                anchorMax = rt.anchorMax;
            }
        }
    }
}
