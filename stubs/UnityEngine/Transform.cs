// Stand-in for Unity's Transform. A child's world place follows its parent's position, rotation
// and scale; setting parent keeps the world place. Rotations are all about z.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal float localAngle;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 place = position, scale = lossyScale;
                float angle = rotation.z;
                parentTransform?.children.Remove(this);
                value?.children.Add(this);
                parentTransform = value;
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
                position = place;
                rotation = new Quaternion(angle);
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => new Quaternion(parentTransform == null ? localAngle : parentTransform.rotation.z + localAngle);
            set => localAngle = parentTransform == null ? value.z : new Quaternion(value.z - parentTransform.rotation.z).z;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 up => rotation.Rotate(new Vector3(0, 1, 0));
        public Vector3 right => rotation.Rotate(new Vector3(1, 0, 0));

        /// <summary>
        /// The scale here is multiplied component by component up the parent chain, and the
        /// parents' turns are ignored; Unity's lossyScale folds rotation in as well, so under a
        /// turned parent with unequal scales the two differ.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale, p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            }
        }

        internal Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            return position + rotation.Rotate(new Vector3(local.x * s.x, local.y * s.y, local.z * s.z));
        }

        Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale, v = new Quaternion(-rotation.z).Rotate(world - position);
            return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
        }

        /// <summary>Puts a copy under its parent with the original's local place.</summary>
        internal void Place(Transform newParent, Vector3 localPlace, float angle, Vector3 scale)
        {
            parentTransform = newParent;
            newParent?.children.Add(this);
            localPosition = localPlace;
            localAngle = angle;
            localScale = scale;
        }

        static float Divide(float a, float b) => b == 0 ? 0 : a / b;
    }
}
