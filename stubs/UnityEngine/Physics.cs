// Stand-in for the Unity engine (not Unity's code): plain physics. Bodies move by their velocity,
// colliders are axis-aligned boxes whose new overlaps send trigger and collision messages, and
// raycasts find the nearest box on the mask's layers. No forces between bodies, no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;

        /// <summary>Force and Acceleration act over one physics step (mass 1); the others at once.</summary>
        static Vector3 Change(Vector3 force, ForceMode mode)
        {
            // Mass is taken as 1 and the step as 1/targetFrameRate. Unity uses the body's mass and
            // the fixed time step.
            return mode == ForceMode.Force || mode == ForceMode.Acceleration ? force / Application.targetFrameRate : force;
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(transform.rotation * force, mode); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(transform.rotation * torque, mode); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 min { get { return transform.position + center - size / 2; } }
        internal Vector3 max { get { return transform.position + center + size / 2; } }
    }

    public struct WheelFrictionCurve
    {
        public float stiffness;
    }

    public class WheelCollider : Collider
    {
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public struct LayerMask
    {
        /// <summary>Host: the layer names of the project's settings.</summary>
        public static readonly string[] layerNames = new string[32];

        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Only box colliders take part here. Wheel colliders are never touched or hit by rays,
        /// unlike in Unity.
        /// </summary>
        static BoxCollider[] Boxes() { return Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled).ToArray(); }

        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody rb)
                    return rb;
            return null;
        }

        /// <summary>Moves the bodies, then sends Enter messages for the overlaps that begin.</summary>
        internal static void Step()
        {
            // Only position moves here. angularVelocity never turns the body, unlike in Unity.
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                if (!rb.isKinematic)
                    rb.transform.position += rb.velocity * Time.deltaTime;
            BoxCollider[] boxes = Boxes();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    Rigidbody ra = Body(a), rb = Body(b);
                    if (ra == null && rb == null || ra == rb || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    // Only Enter messages are sent, never the Stay or Exit ones that Unity also
                    // sends.
                    if (touching.Contains((a, b)) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, ra, "OnTriggerEnter", b);
                        Send(b, rb, "OnTriggerEnter", a);
                        continue;
                    }
                    Vector3 va = ra ? ra.velocity : Vector3.zero, vb = rb ? rb.velocity : Vector3.zero;
                    Send(a, ra, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = vb - va });
                    Send(b, rb, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = va - vb });
                }
            touching = now;
        }

        /// <summary>To the collider's object, and to its body's object when that is another.</summary>
        static void Send(Collider c, Rigidbody body, string message, object value)
        {
            c.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            if (body && body.gameObject != c.gameObject)
                body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>The nearest box on the mask's layers that the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in Boxes().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                // A ray that starts inside a box hits it at distance 0 here. Unity does not report
                // colliders that contain the origin.
                float near = 0, far = maxDistance;
                Vector3 min = box.min, max = box.max;
                float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    if (Math.Abs(dir[k]) < 1e-6f)
                    {
                        if (o[k] < lo[k] || o[k] > hi[k])
                            far = -1;
                        continue;
                    }
                    float t1 = (lo[k] - o[k]) / dir[k], t2 = (hi[k] - o[k]) / dir[k];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = box, distance = near };
            }
            return hitInfo.collider != null;
        }
    }
}
