// Stand-in for the game engine's Transform (UnityEngine): parent and children, local position,
// rotation and scale, with the world values derived from them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // World position and rotation are kept, but localScale is left unchanged, so world
                // scale shifts under a scaled parent; Unity keeps the world scale as well.
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public Vector3 lossyScale =>
            parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Translate(Vector3 d) => position += rotation * d;
        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);

        /// <summary>
        /// Only direct children whose whole name matches are found; Unity's Transform.Find also
        /// accepts a slash-separated path to deeper children.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform t in children)
                if (t.name == childName) return t;
            return null;
        }

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        /// <summary>This transform and every one below it, parents first.</summary>
        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (Transform c in new List<Transform>(children))
                foreach (Transform t in c.Tree()) yield return t;
        }
    }
}
