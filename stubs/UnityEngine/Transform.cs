// Stand-in for the Unity engine (Transform and RectTransform): the parent/child tree with local and
// world position, rotation and scale, and the rectangle layout state of UI objects. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Place of a GameObject in the tree, relative to its parent.</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform ParentTransform;
        [NonSerialized] internal readonly List<Transform> Children = new List<Transform>();
        internal Vector3 StoredLocalPosition;
        internal Quaternion StoredLocalRotation = Quaternion.identity;
        internal Vector3 StoredLocalScale = Vector3.one;

        /// <summary>Local position storage; RectTransform derives it from its anchors.</summary>
        internal virtual Vector3 LocalPositionValue
        {
            get { return StoredLocalPosition; }
            set { StoredLocalPosition = value; }
        }

        public Vector3 localPosition
        {
            get { return LocalPositionValue; }
            set { LocalPositionValue = value; }
        }

        public Vector3 position
        {
            get { return ParentTransform != null ? ParentTransform.LocalToWorld(LocalPositionValue) : LocalPositionValue; }
            set { LocalPositionValue = ParentTransform != null ? ParentTransform.WorldToLocal(value) : value; }
        }

        public Vector3 localScale
        {
            get { return StoredLocalScale; }
            set { StoredLocalScale = value; }
        }

        public Quaternion rotation
        {
            get { return ParentTransform != null ? ParentTransform.rotation * StoredLocalRotation : StoredLocalRotation; }
            set { StoredLocalRotation = ParentTransform != null ? Quaternion.Inverse(ParentTransform.rotation) * value : value; }
        }

        /// <summary>The scale in the world, assuming no skew from rotated non-uniform scales.</summary>
        internal Vector3 LossyScale
        {
            get { return ParentTransform != null ? Vector3.Scale(ParentTransform.LossyScale, StoredLocalScale) : StoredLocalScale; }
        }

        /// <summary>Maps a point from this transform's space into world space.</summary>
        internal Vector3 LocalToWorld(Vector3 point)
        {
            Vector3 inParent = LocalPositionValue + StoredLocalRotation * Vector3.Scale(StoredLocalScale, point);
            return ParentTransform != null ? ParentTransform.LocalToWorld(inParent) : inParent;
        }

        /// <summary>Maps a world point into this transform's space.</summary>
        internal Vector3 WorldToLocal(Vector3 point)
        {
            Vector3 inParent = ParentTransform != null ? ParentTransform.WorldToLocal(point) : point;
            Vector3 v = Quaternion.Inverse(StoredLocalRotation) * (inParent - LocalPositionValue);
            return new Vector3(Divide(v.x, StoredLocalScale.x), Divide(v.y, StoredLocalScale.y), Divide(v.z, StoredLocalScale.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= Children.Count) throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            return Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>Moves this transform under parent (null: to the root), as the last child. With
        /// worldPositionStays the world position, rotation and scale are kept; otherwise the local
        /// ones are.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == ParentTransform) return;
            for (Transform p = parent; p != null; p = p.ParentTransform)
            {
                if (p == this) throw new InvalidOperationException("A transform cannot be parented under itself.");
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = LossyScale;
            int sceneHandle = Owner.SceneHandle;
            if (ParentTransform != null)
            {
                sceneHandle = Engine.RootOf(this).gameObject.SceneHandle;
            }

            Engine.ChangeHierarchy(Owner, () =>
            {
                if (ParentTransform != null) ParentTransform.Children.Remove(this);
                ParentTransform = parent;
                if (parent != null) parent.Children.Add(this);
                else Owner.SceneHandle = sceneHandle;

                if (worldPositionStays)
                {
                    rotation = worldRotation;
                    Vector3 parentScale = parent != null ? parent.LossyScale : Vector3.one;
                    StoredLocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y),
                        Divide(worldScale.z, parentScale.z));
                    position = worldPosition;
                }
            });
        }

        /// <summary>Moves every child to the root, keeping its world placement.</summary>
        public void DetachChildren()
        {
            foreach (Transform child in Children.ToArray()) child.SetParent(null, true);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetSiblingIndex(int index)
        {
            if (ParentTransform == null) return;
            List<Transform> siblings = ParentTransform.Children;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        /// <summary>Turns the transform by angle degrees around axis, given in its own space.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            StoredLocalRotation = (StoredLocalRotation * Quaternion.AngleAxis(angle, axis)).Normalized();
        }

        /// <summary>Enumerates the children (a copy taken when enumeration starts).</summary>
        public IEnumerator GetEnumerator()
        {
            return Children.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// Transform of a UI object: a rectangle placed by anchors (fractions of the parent rectangle),
    /// a pivot, an anchored position and a size delta. The local position follows from them.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 _anchoredPosition;
        private Vector2 _sizeDelta = new Vector2(100f, 100f);
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return _anchoredPosition; }
            set { _anchoredPosition = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(_anchoredPosition.x, _anchoredPosition.y, StoredLocalPosition.z); }
            set
            {
                _anchoredPosition = new Vector2(value.x, value.y);
                StoredLocalPosition.z = value.z;
            }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { _anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { _anchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { _pivot = value; }
        }

        /// <summary>Lower left corner relative to the anchors.</summary>
        public Vector2 offsetMin
        {
            get { return new Vector2(_anchoredPosition.x - _sizeDelta.x * _pivot.x, _anchoredPosition.y - _sizeDelta.y * _pivot.y); }
            set
            {
                Vector2 change = value - offsetMin;
                _sizeDelta -= change;
                _anchoredPosition += new Vector2(change.x * (1f - _pivot.x), change.y * (1f - _pivot.y));
            }
        }

        /// <summary>Upper right corner relative to the anchors.</summary>
        public Vector2 offsetMax
        {
            get { return new Vector2(_anchoredPosition.x + _sizeDelta.x * (1f - _pivot.x), _anchoredPosition.y + _sizeDelta.y * (1f - _pivot.y)); }
            set
            {
                Vector2 change = value - offsetMax;
                _sizeDelta += change;
                _anchoredPosition += new Vector2(change.x * _pivot.x, change.y * _pivot.y);
            }
        }

        /// <summary>The rectangle in local space: the parent's size spanned by the anchors plus
        /// sizeDelta, placed around the pivot.</summary>
        public Rect rect
        {
            get
            {
                Rect parentRect = ParentRect();
                float width = parentRect.width * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x;
                float height = parentRect.height * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y;
                return new Rect(-_pivot.x * width, -_pivot.y * height, width, height);
            }
        }

        private Rect ParentRect()
        {
            var parent = ParentTransform as RectTransform;
            return parent != null ? parent.rect : new Rect(0f, 0f, 0f, 0f);
        }

        /// <summary>The point of the parent rectangle that anchoredPosition is measured from.</summary>
        private Vector2 AnchorReference()
        {
            Rect parentRect = ParentRect();
            float ax = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x;
            float ay = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
            return new Vector2(parentRect.x + parentRect.width * ax, parentRect.y + parentRect.height * ay);
        }

        internal override Vector3 LocalPositionValue
        {
            get
            {
                Vector2 reference = AnchorReference();
                return new Vector3(reference.x + _anchoredPosition.x, reference.y + _anchoredPosition.y, StoredLocalPosition.z);
            }
            set
            {
                Vector2 reference = AnchorReference();
                _anchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
                StoredLocalPosition = value;
            }
        }
    }
}
