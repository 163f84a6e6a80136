// Stand-in for the Unity engine's Transform: a position in a parent/child hierarchy, with no
// rotation or scale applied to the children (the rotation is only kept).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parent_;

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; }

        // World position: the parent's world position plus the local one.
        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.position + localPosition; }
            set { localPosition = parent_ == null ? value : value - parent_.position; }
        }

        public Transform parent
        {
            get { return parent_; }
            set { SetParent(value); }
        }

        // As in Unity, the object keeps its world position.
        public void SetParent(Transform newParent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            Detach();
            parent_ = newParent;
            if (newParent == null) GameObject.roots.Add(gameObject);
            else newParent.children.Add(this);
            position = world;
            if (wasActive != gameObject.activeInHierarchy) gameObject.OnActiveChanged(!wasActive);
        }

        // A child by name or path ("Panel/Panel/LimitInfo"), inactive ones too; null if none.
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found.children.Find(child => child.gameObject.name == name);
                if (found == null) return null;
            }
            return found;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return point - position;
        }

        internal void Detach()
        {
            if (parent_ == null) GameObject.roots.Remove(gameObject);
            else parent_.children.Remove(this);
            parent_ = null;
        }
    }
}
