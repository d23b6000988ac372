// Stand-in for the Unity engine: box colliders, ray casts and camera mappings (no renderer).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public virtual Vector3 BoxCenter => Vector3.zero;
        public virtual Vector3 BoxSize => Vector3.one;

        // The ray against this collider's box, in its transform's space.
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!on || go == null || !go.activeInHierarchy) return false;
            var w2l = transform.worldToLocalMatrix;
            Vector3 o = w2l.MultiplyPoint(ray.origin), d = w2l.MultiplyVector(ray.direction);
            Vector3 min = BoxCenter - BoxSize * 0.5f, max = BoxCenter + BoxSize * 0.5f;
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = min[i] - 1e-4f, hi = max[i] + 1e-4f;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo || o[i] > hi) return false;
                    continue;
                }
                float a = (lo - o[i]) / d[i], b = (hi - o[i]) / d[i];
                if (a > b) (a, b) = (b, a);
                t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                if (t0 > t1) return false;
            }
            if (t1 < 0) return false;
            Vector3 local = o + d * Math.Max(t0, 0);
            Vector3 point = transform.TransformPoint(local);
            float dist = Vector3.Distance(ray.origin, point);
            if (dist > maxDistance) return false;
            hit = new RaycastHit { collider = this, point = point, distance = dist };
            return true;
        }
        protected internal override string Describe() => "";
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        public override Vector3 BoxCenter => center;
        public override Vector3 BoxSize => size;
    }
    public class Rigidbody : Component { }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4, AllLayers = -1, IgnoreRaycastLayer = 4;

        /// <summary>
        /// Hits come back sorted by distance in this stub; Unity's RaycastAll makes no promise
        /// about their order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var g in Engine.SceneObjects())
            {
                if (!g.activeInHierarchy || ((1 << g.layer) & layerMask) == 0) continue;
                foreach (var c in g.comps.OfType<Collider>())
                    if (!c.destroyed && c.Raycast(ray, out var h, distance)) hits.Add(h);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray, out hit, distance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            var all = RaycastAll(ray, distance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(ray, distance, layerMask).Length > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hit, distance, layerMask);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;

        public static Camera main =>
            Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public static Camera[] allCameras => Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Camera>()).Where(c => c.enabled).ToArray();

        public float aspect => pixelWidth / Math.Max(1f, pixelHeight);
        public float pixelWidth => Screen.width * rect.width;
        public float pixelHeight => Screen.height * rect.height;
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight);

        // Camera space: x right, y up, z the distance along the view.
        Vector3 ViewportToCamera(Vector3 v)
        {
            float sx = v.x * 2 - 1, sy = v.y * 2 - 1;
            if (orthographic) return new Vector3(sx * orthographicSize * aspect, sy * orthographicSize, v.z);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(sx * t * aspect * v.z, sy * t * v.z, v.z);
        }
        Vector3 CameraToViewport(Vector3 c)
        {
            if (orthographic) return new Vector3((c.x / (orthographicSize * aspect) + 1) / 2, (c.y / orthographicSize + 1) / 2, c.z);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), z = Math.Abs(c.z) < 1e-6f ? 1e-6f : c.z;
            return new Vector3((c.x / (t * aspect * z) + 1) / 2, (c.y / (t * z) + 1) / 2, c.z);
        }
        Matrix4x4 CamToWorld => Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);

        public Vector3 ViewportToWorldPoint(Vector3 v) => CamToWorld.MultiplyPoint(ViewportToCamera(v));
        public Vector3 WorldToViewportPoint(Vector3 p) => CameraToViewport(CamToWorld.inverse.MultiplyPoint(p));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3((s.x - pixelRect.x) / pixelWidth, (s.y - pixelRect.y) / pixelHeight, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth + pixelRect.x, v.y * pixelHeight + pixelRect.y, v.z);
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Ray ViewportPointToRay(Vector3 v)
        {
            if (orthographic)
            {
                var o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
                return new Ray(o, transform.forward);
            }
            // The perspective ray here starts at the camera's position; Unity starts it on the
            // near clip plane.
            return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
        public void Render() { }
    }
}
