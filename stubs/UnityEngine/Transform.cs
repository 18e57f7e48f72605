// Stand-in for Unity's Transform: a node of the scene hierarchy with local position, rotation and scale; world
// values are composed through the parents. Setting parent keeps the world position, rotation and (roughly) scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return _parent == null ? localPos : _parent.TransformPoint(localPos); }
            set { localPos = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRot : _parent.rotation * localRot; }
            set { localRot = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        // Scale in world space, ignoring skew from rotated parents.
        internal Vector3 lossyScale { get { return _parent == null ? localScl : Vector3.Scale(_parent.lossyScale, localScl); } }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (value == _parent) return;
                for (Transform t = value; t != null; t = t._parent)
                {
                    if (t == this) { Debug.LogError("Cannot make a transform a child of itself"); return; }
                }
                Vector3 worldPos = position;
                Quaternion worldRot = rotation;
                Vector3 worldScale = lossyScale;
                EngineHost.ChangeActivity(this, delegate
                {
                    if (_parent != null) _parent.children.Remove(this);
                    _parent = value;
                    if (_parent != null) _parent.children.Add(this);
                });
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }


        /// <summary>
        /// An out-of-range index throws the list's ArgumentOutOfRangeException here, while Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
        }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) localRot = localRot * turn;
            else rotation = turn * rotation;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, position);
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        /// <summary>
        /// Internal in this stub, so game code cannot call it, while Unity's InverseTransformPoint
        /// is public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = _parent == null ? position : _parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
        }

        // Over a copy of the children, so the loop may reparent or destroy them.
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        // Attaches a fresh, not yet woken copy (used by Instantiate).
        internal void Link(Transform parent)
        {
            _parent = parent;
            parent.children.Add(this);
        }

        // Detaches without any activity change (used when the object is destroyed).
        internal void Unlink()
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = null;
        }
    }
}
