// A stand-in for the Unity engine: the place, turn and size of an object within its parent.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// localRotation is private here, unlike Unity's public Transform.localRotation, so scripts
        /// can set it only through rotation or localEulerAngles.
        /// </summary>
        N.Quaternion localRotation = N.Quaternion.Identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        N.Matrix4x4 World =>
            N.Matrix4x4.CreateScale(localScale.n) * N.Matrix4x4.CreateFromQuaternion(localRotation)
            * N.Matrix4x4.CreateTranslation(localPosition.n) * (parent == null ? N.Matrix4x4.Identity : parent.World);

        public Vector3 position
        {
            get => new Vector3(World.Translation);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => new Quaternion(parent == null ? localRotation : N.Quaternion.Concatenate(localRotation, parent.rotation.q));
            set => localRotation = parent == null ? value.q : N.Quaternion.Concatenate(value.q, N.Quaternion.Inverse(parent.rotation.q));
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 localEulerAngles
        {
            get => new Quaternion(localRotation).eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z).q;
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        /// <summary>Turns the forward axis to the point, keeping the world's up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            eulerAngles = new Vector3(Mathf.Atan2(-d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)), Mathf.Atan2(d.x, d.z), 0) * Mathf.Rad2Deg;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public Vector3 TransformPoint(Vector3 p) => new Vector3(N.Vector3.Transform(p.n, World));

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            N.Matrix4x4.Invert(World, out N.Matrix4x4 inverse);
            return new Vector3(N.Vector3.Transform(p.n, inverse));
        }

        internal void CopyLocal(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }
    }

    /// <summary>
    /// This RectTransform adds nothing to Transform, whereas Unity's carries anchors, a pivot,
    /// sizeDelta and a rect.
    /// </summary>
    public class RectTransform : Transform { }
}
