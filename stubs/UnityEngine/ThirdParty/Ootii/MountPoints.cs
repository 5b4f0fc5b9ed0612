// Stand-in for ootii's Mount Points: named anchors on a character; connecting a mount parents its owner to the named anchor.
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Actors
{
    [System.Serializable]
    public class MountPoint
    {
        public string Name;
        public Transform Anchor;
        public GameObject Owner;
    }

    /// <summary>An item that can be mounted (a weapon): its point is its own transform.</summary>
    public class Mount : MonoBehaviour
    {
        private MountPoint point;

        public MountPoint Point
        {
            get
            {
                if (point == null)
                {
                    point = new MountPoint { Name = name, Anchor = transform, Owner = gameObject };
                }
                return point;
            }
            set { point = value; }
        }
    }

    public class MountPoints : MonoBehaviour
    {
        public List<MountPoint> Points = new List<MountPoint>();

        /// <summary>Attaches the child point's owner to this character's point named parentName; false when there is no such point.</summary>
        public bool ConnectMountPoints(string parentName, MountPoint childPoint)
        {
            if (childPoint == null)
            {
                return false;
            }
            MountPoint parentPoint = Points.Find(p => p != null && p.Name == parentName && p.Anchor != null);
            if (parentPoint == null)
            {
                return false;
            }
            Transform child = childPoint.Owner != null ? childPoint.Owner.transform : childPoint.Anchor;
            if (child == null)
            {
                return false;
            }
            child.SetParent(parentPoint.Anchor, false);
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            return true;
        }
    }
}
