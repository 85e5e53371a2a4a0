// Stand-in for the Unity engine: the parent and child tree, with world and local positions.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Positions here add the parent's position to localPosition and ignore parent rotation, unlike
    /// Unity, which also applies parent rotation and scale.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Nothing in the scenes is scaled.
        public Vector3 lossyScale { get { return new Vector3(1f, 1f, 1f); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Only an exact direct child name matches here, while Unity's Find also follows a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string n)
        {
            return children.Find(child => child.name == n);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 c = position;
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            fourCornersArray[0] = new Vector3(c.x - w, c.y - h, c.z);
            fourCornersArray[1] = new Vector3(c.x - w, c.y + h, c.z);
            fourCornersArray[2] = new Vector3(c.x + w, c.y + h, c.z);
            fourCornersArray[3] = new Vector3(c.x + w, c.y - h, c.z);
        }
    }
}
