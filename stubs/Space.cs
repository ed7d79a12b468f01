// Stand-in for Unity's transforms, box colliders, trigger messages, physics queries, camera and
// renderer bounds (not the real engine, no physics engine): boxes are computed from transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's transform hierarchy, box colliders, raycasts, overlap tests, trigger
    /// messages, camera rays and renderer bounds with plain geometry. Every query turns the
    /// transforms of live colliders into oriented boxes and tests them by separating axes or by
    /// slab intersection. Physics.Triggers compares each frame's overlapping pairs with the stored
    /// contacts to choose enter, stay or exit.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parent_;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parent_; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        internal IEnumerable<Transform> Tree() { return new[] { this }.Concat(children.ToArray().SelectMany(c => c.Tree())); }
        internal Transform Root() { return parent_ == null ? this : parent_.Root(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parent_ != null) parent_.children.Remove(this);
            parent_ = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            Engine.Sync(gameObject);
        }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
            set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
            set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent_ == null ? q : parent_.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRotation) * ((parent_ == null ? p : parent_.InverseTransformPoint(p)) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
    }

    /// <summary>A turned box in world space.</summary>
    internal struct Box
    {
        public Vector3 center, half;
        public Vector3[] axes;

        public Box(Vector3 center, Vector3 half, Quaternion rotation)
        {
            this.center = center;
            this.half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            axes = new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward };
        }

        float Radius(Vector3 axis) { return half.x * Math.Abs(Vector3.Dot(axes[0], axis)) + half.y * Math.Abs(Vector3.Dot(axes[1], axis)) + half.z * Math.Abs(Vector3.Dot(axes[2], axis)); }

        /// <summary>Separating-axis test: the boxes overlap unless one of 15 axes parts them.</summary>
        public bool Overlaps(Box o)
        {
            var test = axes.Concat(o.axes).ToList();
            foreach (var a in axes) foreach (var b in o.axes) test.Add(Vector3.Cross(a, b));
            Vector3 d = o.center - center;
            foreach (var axis in test)
            {
                if (axis.magnitude < 1e-4f) continue;
                Vector3 n = axis.normalized;
                if (Math.Abs(Vector3.Dot(d, n)) >= Radius(n) + o.Radius(n)) return false;
            }
            return true;
        }

        /// <summary>Distance along the ray to the box, or -1 when it misses.</summary>
        public float Hit(Ray ray)
        {
            float near = 0, far = float.MaxValue;
            Vector3 d = center - ray.origin;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(axes[i], d), f = Vector3.Dot(axes[i], ray.direction), h = half[i];
                if (Math.Abs(f) < 1e-6f) { if (Math.Abs(e) > h) return -1; continue; }
                float t1 = (e - h) / f, t2 = (e + h) / f;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1;
            }
            return near;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Box WorldBox() { return new Box(transform.position, Vector3.zero, transform.rotation); }
        internal bool Live() { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.prefab && !gameObject.dying; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Box WorldBox()
        {
            return new Box(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size) / 2, transform.rotation);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static Collider[] Live() { return Engine.objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live()).ToArray(); }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) { return OverlapBox(center, halfExtents, Quaternion.identity); }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            var box = new Box(center, halfExtents, orientation);
            return Live().Where(c => c.WorldBox().Overlaps(box)).ToArray();
        }

        /// <summary>
        /// A ray that starts inside a collider hits it here at distance 0, because Box.Hit never
        /// lets near drop below 0, unlike Unity, which does not report colliders the ray starts
        /// inside.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (var c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float t = c.WorldBox().Hit(ray);
                if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit for the frame.</summary>
        internal static void Triggers()
        {
            var live = Live();
            var boxes = live.Select(c => c.WorldBox()).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && boxes[i].Overlaps(boxes[j]))
                        now.Add((live[i], live[j]));
            foreach (var p in now) Send(p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in contacts.Where(p => !now.Contains(p) && p.Item1.Live() && p.Item2.Live()).ToArray()) Send(p, "OnTriggerExit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Send((Collider a, Collider b) p, string message)
        {
            foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
                foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (self.Live()) Engine.Call(mb, Engine.Method(mb.GetType(), message, 1), new object[] { other });
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The sizes are fixed and settable here, unlike Unity, whose Screen.width and
        /// Screen.height report the real display and are read-only.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        /// <summary>Pinhole projection through the centre of the screen, 60° high.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            // The 60° height is always used here, unlike Unity, which projects through the
            // camera's field of view.
            float t = (float)Math.Tan(Math.PI / 6);
            var d = new Vector3((2 * pos.x / Screen.width - 1) * t * Screen.width / Screen.height, (2 * pos.y / Screen.height - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        /// <summary>World box of a unit cube through the object's transform.</summary>
        public Bounds bounds
        {
            get
            {
                // Any renderer counts as a unit cube here, unlike Unity, whose bounds come from
                // the rendered mesh.
                Vector3 min = Vector3.one * float.MaxValue, max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                var b = new Bounds();
                b.SetMinMax(min, max);
                return b;
            }
        }
    }
}
