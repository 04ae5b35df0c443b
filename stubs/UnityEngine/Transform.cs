// Stand-in for the Unity engine's Transform: parent and children, local and world position,
// rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentValue;
            set
            {
                // Unity keeps the world position when the parent changes.
                Vector3 world = position;
                Quaternion worldRotation = rotation;
                SetParentLocal(value);
                position = world;
                rotation = worldRotation;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            bool before = gameObject.activeInHierarchy;
            parentValue?.children.Remove(this);
            parentValue = value;
            value?.children.Add(this);
            if (before != gameObject.activeInHierarchy) NotifyActive(gameObject.activeInHierarchy);
        }

        public void SetParent(Transform value, bool worldPositionStays) { if (worldPositionStays) parent = value; else SetParentLocal(value); }

        internal void CopyLocal(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }

        internal void NotifyActive(bool active)
        {
            foreach (Component c in gameObject.components.ToList())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (active && !mb.awoken) mb.Awaken();
                else if (active && mb.enabled) mb.Call("OnEnable");
                else if (!active && mb.awoken && mb.enabled)
                {
                    Engine.StopCoroutines(mb);
                    mb.Call("OnDisable");
                }
            }
            foreach (Transform child in children.ToList())
                if (child.gameObject.activeSelf) child.NotifyActive(active);
        }

        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void RotateAround(Vector3 axis, float angle) => Rotate(axis, angle);
        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void DetachChildren() { foreach (Transform c in children.ToList()) c.parent = null; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
