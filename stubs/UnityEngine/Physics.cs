// Stand-in for Unity 4's physics, plain: rigidbodies move by their velocity (no gravity, no drag, no
// pushing apart), wheels push their body by motorTorque / radius and hold it from sliding sideways, box colliders report overlaps as
// trigger or collision messages, and rays test boxes. Only BoxCollider has a shape.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool isKinematic;
        public Vector3 centerOfMass;

        public Vector3 position { get { return transform.position; } }

        /// <summary>
        /// The velocity changes at once, scaled by the frame's deltaTime. Unity gathers the force
        /// and applies it in its next physics step over the fixed timestep.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
                velocity += force / mass * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t._parent)
                {
                    Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
                    if (r != null)
                        return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // Caja en coordenadas del mundo, alineada a los ejes
        internal void bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
        }
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.1f;
        public Vector3 center;
        public float motorTorque;
        private float _rpm;

        public float rpm { get { return _rpm; } }

        internal void setRpm(float value)
        {
            _rpm = value;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { LayerMask m; m.value = value; return m; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Cuanto de la velocidad de costado quitan las ruedas por segundo
        private const float WheelSidewaysFriction = 6;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            return RaycastAll(origin, direction, distance, DefaultRaycastLayers);
        }

        /// <summary>
        /// Hits come back sorted nearest first. Unity leaves the order of RaycastAll's results
        /// undefined.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (BoxCollider box in boxes())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                    continue;
                float t;
                if (intersect(box, origin, dir, out t) && t <= distance)
                    hits.Add(new RaycastHit { collider = box, distance = t, point = origin + dir * t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // Rayo contra la caja en su propio espacio (metodo de las placas)
        private static bool intersect(BoxCollider box, Vector3 origin, Vector3 dir, out float t)
        {
            Transform tr = box.transform;
            Vector3 o = tr.InverseTransformPoint(origin) - box.center;
            Vector3 d = tr.InverseTransformPoint(origin + dir) - box.center - o;
            float tMin = 0, tMax = float.MaxValue;
            bool inside = true;
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float half = (i == 0 ? box.size.x : i == 1 ? box.size.y : box.size.z) * 0.5f;
                inside = inside && oi >= -half && oi <= half;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < -half || oi > half)
                        return false;
                    continue;
                }
                float t1 = (-half - oi) / di, t2 = (half - oi) / di;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax)
                    return false;
            }
            // Como en Unity, un rayo que sale de adentro de la caja no la toca
            t = tMin;
            return !inside;
        }

        internal static List<BoxCollider> boxes()
        {
            List<BoxCollider> found = new List<BoxCollider>();
            foreach (GameObject go in Player.objects())
                foreach (Component c in go._components)
                    if (c is BoxCollider && ((BoxCollider)c).enabled && !c._destroyed)
                        found.Add((BoxCollider)c);
            return found;
        }

        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        // Un paso de fisica por frame: movimiento, ruedas y contactos
        internal static void step(float dt)
        {
            foreach (GameObject go in Player.objects())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic)
                    continue;
                bool wheels = false;
                foreach (WheelCollider wheel in go.GetComponentsInChildren<WheelCollider>())
                    if (wheel.enabled && wheel.radius > 0 && wheel.attachedRigidbody == body)
                    {
                        body.velocity += body.transform.forward * (wheel.motorTorque / wheel.radius / body.mass * dt);
                        wheels = true;
                    }
                // La friccion lateral de las ruedas: un cuerpo sobre ruedas pierde su velocidad de costado
                if (wheels)
                    body.velocity -= body.transform.right * (Vector3.Dot(body.velocity, body.transform.right) * Math.Min(1, WheelSidewaysFriction * dt));
                body.transform.position = body.transform.position + body.velocity * dt;
                if (body.angularVelocity != Vector3.zero)
                    body.transform.rotation = Quaternion.Euler(body.angularVelocity * (Mathf.Rad2Deg * dt)) * body.transform.rotation;
                // rpm comes from the body's forward speed, as if the wheel rolled without
                // slipping. Unity's wheels work it out from their own contact with the ground.
                foreach (WheelCollider wheel in go.GetComponentsInChildren<WheelCollider>())
                    if (wheel.attachedRigidbody == body)
                        wheel.setRpm(Vector3.Dot(body.velocity, body.transform.forward) / (2 * Mathf.PI * wheel.radius) * 60);
            }

            List<BoxCollider> all = boxes();
            int n = all.Count;
            Vector3[] min = new Vector3[n], max = new Vector3[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                all[i].bounds(out min[i], out max[i]);
                bodies[i] = all[i].attachedRigidbody;
            }
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Rigidbody a = bodies[i], b = bodies[j];
                    if ((a == null && b == null) || a == b)
                        continue;
                    bool trigger = all[i].isTrigger || all[j].isTrigger;
                    if (!trigger && (a == null || a.isKinematic) && (b == null || b.isKinematic))
                        continue;
                    if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z)
                        continue;
                    var pair = (all[i], all[j]);
                    touching.Add(pair);
                    bool stay = _touching.Contains(pair);
                    // A trigger pair that was already touching on the last step sends nothing, so
                    // there is no OnTriggerStay. Unity sends OnTriggerStay on every step while the
                    // two overlap.
                    if (trigger && stay)
                        continue;
                    // The contact point is the centre of the overlap of the two world boxes, with
                    // one point per collision. Unity reports the actual contact points.
                    Vector3 point = new Vector3(Math.Max(min[i].x, min[j].x) + Math.Min(max[i].x, max[j].x), Math.Max(min[i].y, min[j].y) + Math.Min(max[i].y, max[j].y), Math.Max(min[i].z, min[j].z) + Math.Min(max[i].z, max[j].z)) * 0.5f;
                    Collider ci = all[i], cj = all[j];
                    messages.Add(() => send(ci, cj, trigger, stay, point));
                    messages.Add(() => send(cj, ci, trigger, stay, point));
                }
            // Pairs that stop touching just drop out of the set, and no OnTriggerExit or
            // OnCollisionExit is sent. Unity sends both.
            _touching = touching;
            foreach (Action m in messages)
                m();
        }

        private static void send(Collider self, Collider other, bool trigger, bool stay, Vector3 point)
        {
            object arg = trigger ? (object)other : new Collision { collider = other, contacts = new ContactPoint[] { new ContactPoint { point = point } } };
            string message = trigger ? "OnTriggerEnter" : stay ? "OnCollisionStay" : "OnCollisionEnter";
            Player.sendMessage(self.gameObject, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                Player.sendMessage(body.gameObject, message, arg);
        }

        internal static void reset()
        {
            _touching.Clear();
        }
    }
}
