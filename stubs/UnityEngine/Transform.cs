// Stand-in for Unity 4's Transform: local position, rotation and scale under a parent (world values are
// composed through the parents; scale is taken per axis, without shear). Setting parent keeps the world pose.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each world value is recomputed on every read by walking up the _parent chain, and
    /// setParentLocal keeps _children in step with that chain.
    /// </summary>
    public class Transform : Component
    {
        internal Vector3 _localPosition = Vector3.zero;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = new Vector3(1, 1, 1);
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        /// <summary>
        /// This property has no setter in this stub, unlike Unity, where localRotation can be
        /// assigned; here only the rotation setter or Rotate change it.
        /// </summary>
        public Quaternion localRotation { get { return _localRotation; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 scale = lossyScale;
                setParentLocal(value);
                position = pos;
                rotation = rot;
                Vector3 ps = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
                _localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
            }
        }

        internal void setParentLocal(Transform value)
        {
            if (_parent != null)
                _parent._children.Remove(this);
            _parent = value;
            if (value != null)
                value._children.Add(this);
        }

        private static float div(float a, float b)
        {
            return b == 0 ? a : a / b;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(div(local.x, s.x), div(local.y, s.y), div(local.z, s.z));
        }

        public void Rotate(Vector3 eulerAngles)
        {
            _localRotation = _localRotation * Quaternion.Euler(eulerAngles);
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }
}
