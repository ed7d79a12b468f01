// Stand-in for the AR device plug-in (not the real plug-in, no device): the device reports planes
// through ARInterface's events (the start's "plane" command), and ARController places the AR root
// (the camera's parent) so that the chosen point shows the game at the origin, scaled and turned.
using System;
using System.Linq;
using UnityEngine;

namespace UnityARInterface
{
    public struct BoundedPlane
    {
        public string id;
        public Vector3 center;
        public Quaternion rotation;
        public Vector2 extents;
    }

    public abstract class ARInterface
    {
        public static Action<BoundedPlane> planeAdded, planeUpdated, planeRemoved;
    }

    public class ARBase : MonoBehaviour
    {
        protected Camera GetCamera()
        {
            return GetComponentsInChildren<Camera>().FirstOrDefault() ?? Camera.main;
        }

        protected ARController GetFirstEnabledControllerInChildren()
        {
            return GetComponentsInChildren<ARController>().FirstOrDefault(c => c.enabled);
        }
    }

    public class ARController : MonoBehaviour
    {
        float scale_ = 1;
        Quaternion rotation_ = Quaternion.identity;
        Vector3 pointOfInterest;

        public float scale { get { return scale_; } set { scale_ = value; Place(); } }
        public Quaternion rotation { get { return rotation_; } set { rotation_ = value; Place(); } }

        public void AlignWithPointOfInterest(Vector3 position)
        {
            pointOfInterest = transform.InverseTransformPoint(position);
            Place();
        }

        public void Stop() { enabled = false; }

        void Place()
        {
            transform.localScale = Vector3.one * scale_;
            transform.rotation = Quaternion.Inverse(rotation_);
            transform.position = -(transform.rotation * (pointOfInterest * scale_));
        }
    }
}
