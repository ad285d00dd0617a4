// Stand-in for the Unity 4 engine (Unity itself cannot run here): camera, audio, animation and
// physics components. There is no physics simulation: bodies keep the values they are given, and
// Raycast tests rays against the boxes of active BoxColliders.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;

        // The enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && c != null && c.enabled && go.activeInHierarchy) return c;
                }
                return null;
            }
        }

        static float HalfHeight(float depth) { return depth * (float)Math.Tan(Math.PI / 6); }

        // A plain perspective projection: 60 degree vertical field of view, the screen's aspect.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z), w = h * Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        internal Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z), w = h * Screen.width / Screen.height;
            return new Vector3((local.x / w + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float spread;
        public bool playOnAwake = true;

        void OnEnable() { if (playOnAwake) Play(); }
        public void Play() { Debug.Log("Audio: " + name + " plays"); }
        public void Stop() { Debug.Log("Audio: " + name + " stops"); }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { Debug.Log("Animator: " + this.name + " trigger " + name); }
    }

    public class LensFlare : Behaviour { }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            // Every layer is tested here, Ignore Raycast included. Unity's default mask for this
            // overload leaves that layer out.
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, -1);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (GameObject go in Host.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
                // The box is centred on the object's position and kept axis-aligned, ignoring
                // rotation. In Unity a BoxCollider also has a center offset and turns with its
                // transform.
                Vector3 half = Vector3.Scale(box.size, go.transform.lossyScale) / 2, c = go.transform.position;
                float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, dir = { d.x, d.y, d.z }, h = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
                if (Math.Abs(o[0]) <= h[0] && Math.Abs(o[1]) <= h[1] && Math.Abs(o[2]) <= h[2]) continue;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-6f)
                    {
                        if (Math.Abs(o[i]) > h[i]) near = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (-h[i] - o[i]) / dir[i], t2 = (h[i] - o[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (!found || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = origin + d * near, distance = near };
                    found = true;
                }
            }
            return found;
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collision(GameObject other, Vector3 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Vector3 relativeVelocity { get; private set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        // No physics moves the body; the push is only reported.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Debug.Log("Physics: " + name + " pushed by an explosion of " + explosionForce);
        }
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float rpm;
        public float steerAngle;
        public float motorTorque;
    }
}
