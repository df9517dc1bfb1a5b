// Stand-in for UnityEngine's physics (Unity engine): Rigidbody, colliders, Collision, Physics; axis-aligned boxes, just enough for a run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
        public float dynamicFriction { get; set; }
        public float staticFriction { get; set; }
    }

    public class Rigidbody : Component
    {
        public Rigidbody()
        {
            useGravity = true;
            mass = 1f;
        }

        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Collider : Component
    {
        private static int _nextId;
        internal readonly int _id = ++_nextId;
        private PhysicMaterial _material;
        private bool _materialIsOwn;

        public Collider()
        {
            enabled = true;
        }

        public bool enabled { get; set; }
        public bool isTrigger { get; set; }

        // As in Unity, reading gives this collider's own copy of the material.
        public PhysicMaterial material
        {
            get
            {
                if (!_materialIsOwn)
                {
                    PhysicMaterial own = new PhysicMaterial();
                    if (_material != null)
                    {
                        own.bounciness = _material.bounciness;
                        own.dynamicFriction = _material.dynamicFriction;
                        own.staticFriction = _material.staticFriction;
                    }
                    _material = own;
                    _materialIsOwn = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                _materialIsOwn = false;
            }
        }

        internal override void CopyStateFrom(Component from, Dictionary<Object, Object> map)
        {
            base.CopyStateFrom(from, map);
            _materialIsOwn = false;
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t._parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        // Half extents in local units, before scale.
        internal virtual Vector3 LocalExtents() { return Vector3.zero; }
        internal virtual Vector3 LocalCenter() { return Vector3.zero; }

        internal void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            scale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
            Vector3 center = transform.position + Vector3.Scale(transform.lossyScale, LocalCenter());
            Vector3 extents = Vector3.Scale(scale, LocalExtents());
            min = center - extents;
            max = center + extents;
        }
    }

    public class BoxCollider : Collider
    {
        public BoxCollider()
        {
            size = Vector3.one;
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        internal override Vector3 LocalCenter() { return center; }
        internal override Vector3 LocalExtents() { return size * 0.5f; }
    }

    public class SphereCollider : Collider
    {
        public SphereCollider()
        {
            radius = 0.5f;
        }

        public Vector3 center { get; set; }
        public float radius { get; set; }

        internal override Vector3 LocalCenter() { return center; }
        internal override Vector3 LocalExtents() { return new Vector3(radius, radius, radius); }
    }

    // Taken as its bounding box.
    public class CapsuleCollider : Collider
    {
        public CapsuleCollider()
        {
            radius = 0.5f;
            height = 2f;
            direction = 1;
        }

        public Vector3 center { get; set; }
        public float radius { get; set; }
        public float height { get; set; }
        public int direction { get; set; }

        internal override Vector3 LocalCenter() { return center; }

        internal override Vector3 LocalExtents()
        {
            float half = Math.Max(height / 2f, radius);
            return new Vector3(direction == 0 ? half : radius, direction == 1 ? half : radius, direction == 2 ? half : radius);
        }
    }

    public class Collision
    {
        internal Collider _collider;
        internal Vector3 _relativeVelocity;

        public Collider collider { get { return _collider; } }
        public GameObject gameObject { get { return _collider.gameObject; } }
        public Transform transform { get { return _collider.transform; } }
        public Rigidbody rigidbody { get { return _collider.attachedRigidbody; } }
        public Vector3 relativeVelocity { get { return _relativeVelocity; } }
    }

    // 2D bodies and colliders are holders only: there is no 2D simulation here.
    public class Rigidbody2D : Component
    {
        public Rigidbody2D()
        {
            gravityScale = 1f;
        }

        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; }
        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force)
        {
            velocity = velocity + force * (Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; }
    }

    public class Collision2D
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Rigidbody2D rigidbody { get { return _gameObject.GetComponent<Rigidbody2D>(); } }
    }

    // One step: velocities integrate (gravity where useGravity, constraints kept); a moving body that meets a static
    // solid collider is put back on its top (or beside it); then collision and trigger messages go to both sides.
    public static class Physics
    {
        private const float ContactSlack = 1e-3f;
        private static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f * 3f, 0f);
        private static readonly Dictionary<long, Collider[]> _pairColliders = new Dictionary<long, Collider[]>();
        private static Dictionary<long, bool> _contacts = new Dictionary<long, bool>();
        private static readonly Dictionary<int, Vector3[]> _staticBounds = new Dictionary<int, Vector3[]>();
        // bodies that ended the last step resting on a top
        private static HashSet<Rigidbody> _resting = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);

        public static Vector3 gravity { get; set; }

        static Physics()
        {
            Reset();
        }

        internal static void Reset()
        {
            gravity = DefaultGravity;
            _contacts = new Dictionary<long, bool>();
            _pairColliders.Clear();
            _resting.Clear();
        }

        private class Body
        {
            public Rigidbody Rigidbody;
            public Vector3 Before;
            public bool Landed;
            public bool Blocked;
            public Vector3 Velocity;
        }

        internal static void Step(float dt)
        {
            List<Collider> colliders = new List<Collider>();
            Dictionary<Collider, Rigidbody> attached = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
            Dictionary<Rigidbody, Body> bodies = new Dictionary<Rigidbody, Body>(ReferenceEqualityComparer.Instance);
            foreach (GameObject go in EngineLoop._objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go._components)
                {
                    Rigidbody rigidbody = component as Rigidbody;
                    if (rigidbody != null && !rigidbody._destroyed)
                    {
                        bodies[rigidbody] = Integrate(rigidbody, dt);
                    }
                    Collider collider = component as Collider;
                    if (collider != null && collider.enabled && !collider._destroyed)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            _staticBounds.Clear();
            foreach (Collider collider in colliders)
            {
                attached[collider] = collider.attachedRigidbody;
                if (attached[collider] == null)
                {
                    Vector3 min, max;
                    collider.GetBounds(out min, out max);
                    _staticBounds[collider._id] = new Vector3[] { min, max };
                }
            }

            Dictionary<long, bool> contacts = new Dictionary<long, bool>();
            List<Collider[]> pairs = new List<Collider[]>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider a = colliders[i];
                Rigidbody bodyA = attached[a];
                if (bodyA == null)
                {
                    continue;
                }
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider b = colliders[j];
                    Rigidbody bodyB = attached[b];
                    if (bodyB == bodyA || (bodyB != null && j < i))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && bodyB == null && !bodyA.isKinematic)
                    {
                        Resolve(a, b, bodies[bodyA]);
                    }
                    if (!Overlap(a, b, trigger ? 0f : ContactSlack))
                    {
                        continue;
                    }
                    if (!trigger && bodyA.isKinematic && (bodyB == null || bodyB.isKinematic))
                    {
                        continue;
                    }
                    contacts[Key(a, b)] = trigger;
                    pairs.Add(new Collider[] { a, b });
                }
            }

            // A body that rested on a top and stays on one (running onto the next block) meets it at rest,
            // not with the velocity of this step's gravity.
            foreach (Body body in bodies.Values)
            {
                Vector3 velocity = body.Rigidbody.velocity;
                if (body.Landed && velocity.y < 0f && _resting.Contains(body.Rigidbody))
                {
                    velocity.y = 0f;
                    body.Rigidbody.velocity = velocity;
                }
            }

            foreach (Collider[] pair in pairs)
            {
                long key = Key(pair[0], pair[1]);
                bool trigger = contacts[key];
                bool stay = _contacts.ContainsKey(key);
                string message = trigger ? (stay ? "OnTriggerStay" : "OnTriggerEnter") : (stay ? "OnCollisionStay" : "OnCollisionEnter");
                Notify(pair[0], pair[1], message, trigger, attached);
                Notify(pair[1], pair[0], message, trigger, attached);
            }
            foreach (Collider[] pair in LeftPairs(contacts))
            {
                string message = _contacts[Key(pair[0], pair[1])] ? "OnTriggerExit" : "OnCollisionExit";
                Notify(pair[0], pair[1], message, _contacts[Key(pair[0], pair[1])], attached);
                Notify(pair[1], pair[0], message, _contacts[Key(pair[0], pair[1])], attached);
            }
            _pairColliders.Clear();
            foreach (Collider[] pair in pairs)
            {
                _pairColliders[Key(pair[0], pair[1])] = pair;
            }
            _contacts = contacts;

            // The messages saw the velocity of the impact; now the body rests on what it met.
            _resting = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);
            foreach (Body body in bodies.Values)
            {
                if (body.Landed)
                {
                    _resting.Add(body.Rigidbody);
                }
                Vector3 velocity = body.Rigidbody.velocity;
                if (body.Landed && velocity.y < 0f)
                {
                    velocity.y = 0f;
                }
                if (body.Blocked)
                {
                    velocity.x = 0f;
                }
                body.Rigidbody.velocity = velocity;
            }
        }

        private static List<Collider[]> LeftPairs(Dictionary<long, bool> contacts)
        {
            List<Collider[]> left = new List<Collider[]>();
            foreach (KeyValuePair<long, Collider[]> pair in _pairColliders)
            {
                Collider a = pair.Value[0];
                Collider b = pair.Value[1];
                if (!contacts.ContainsKey(pair.Key) && a != null && b != null && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    left.Add(pair.Value);
                }
            }
            return left;
        }

        private static Body Integrate(Rigidbody rigidbody, float dt)
        {
            Body body = new Body();
            body.Rigidbody = rigidbody;
            Transform t = rigidbody.transform;
            body.Before = t.position;
            if (rigidbody.isKinematic)
            {
                return body;
            }
            Vector3 velocity = rigidbody.velocity;
            if (rigidbody.useGravity)
            {
                velocity = velocity + gravity * dt;
            }
            RigidbodyConstraints constraints = rigidbody.constraints;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
            rigidbody.velocity = velocity;
            t.position = t.position + velocity * dt;
            return body;
        }

        // A moving body inside a static solid collider: back on its top if it came from above, else beside it.
        private static void Resolve(Collider moving, Collider solid, Body body)
        {
            Vector3 minA, maxA, minB, maxB;
            BoundsOf(moving, out minA, out maxA);
            BoundsOf(solid, out minB, out maxB);
            float overlapX = Math.Min(maxA.x, maxB.x) - Math.Max(minA.x, minB.x);
            float overlapY = Math.Min(maxA.y, maxB.y) - Math.Max(minA.y, minB.y);
            float overlapZ = Math.Min(maxA.z, maxB.z) - Math.Max(minA.z, minB.z);
            if (overlapX <= 0f || overlapY <= 0f || overlapZ <= 0f)
            {
                return;
            }
            Transform t = body.Rigidbody.transform;
            float bottomBefore = minA.y - (t.position.y - body.Before.y);
            if (bottomBefore >= maxB.y - 0.05f || (overlapY <= overlapX && minA.y + maxA.y >= minB.y + maxB.y))
            {
                t.position = t.position + new Vector3(0f, maxB.y - minA.y, 0f);
                body.Landed = true;
            }
            else if (overlapX < overlapY)
            {
                float push = minA.x + maxA.x < minB.x + maxB.x ? -overlapX : overlapX;
                t.position = t.position + new Vector3(push, 0f, 0f);
                body.Blocked = true;
            }
            else
            {
                t.position = t.position + new Vector3(0f, minB.y - maxA.y, 0f);
            }
        }

        private static bool Overlap(Collider a, Collider b, float slack)
        {
            Vector3 minA, maxA, minB, maxB;
            BoundsOf(a, out minA, out maxA);
            BoundsOf(b, out minB, out maxB);
            return minA.x < maxB.x + slack && minB.x < maxA.x + slack
                && minA.y < maxB.y + slack && minB.y < maxA.y + slack
                && minA.z < maxB.z + slack && minB.z < maxA.z + slack;
        }

        // Static colliders' boxes are taken once per step.
        private static void BoundsOf(Collider collider, out Vector3 min, out Vector3 max)
        {
            Vector3[] bounds;
            if (_staticBounds.TryGetValue(collider._id, out bounds))
            {
                min = bounds[0];
                max = bounds[1];
                return;
            }
            collider.GetBounds(out min, out max);
        }

        private static long Key(Collider a, Collider b)
        {
            return a._id < b._id ? ((long)a._id << 32) | (uint)b._id : ((long)b._id << 32) | (uint)a._id;
        }

        // Sends the message to the scripts on the collider's object and on its rigidbody's object.
        private static void Notify(Collider self, Collider other, string message, bool trigger, Dictionary<Collider, Rigidbody> attached)
        {
            if (self == null || other == null)
            {
                return;
            }
            object arg = other;
            if (!trigger)
            {
                Collision collision = new Collision();
                collision._collider = other;
                Rigidbody selfBody;
                Rigidbody otherBody;
                attached.TryGetValue(self, out selfBody);
                attached.TryGetValue(other, out otherBody);
                collision._relativeVelocity = (otherBody != null ? otherBody.velocity : Vector3.zero) - (selfBody != null ? selfBody.velocity : Vector3.zero);
                arg = collision;
            }
            EngineLoop.SendMessage(self.gameObject, message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody body;
            if (attached.TryGetValue(self, out body) && body != null && body.gameObject != self.gameObject && body.gameObject != null)
            {
                EngineLoop.SendMessage(body.gameObject, message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        // The nearest collider whose box the ray meets within the distance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float best = distance;
            bool hit = false;
            foreach (GameObject go in EngineLoop._objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go._components)
                {
                    Collider collider = component as Collider;
                    float along;
                    if (collider != null && collider.enabled && RayHitsBox(ray, collider, out along) && along <= best)
                    {
                        best = along;
                        hit = true;
                        hitInfo.collider = collider;
                        hitInfo.distance = along;
                        hitInfo.point = ray.origin + ray.direction * along;
                    }
                }
            }
            return hit;
        }

        private static bool RayHitsBox(Ray ray, Collider collider, out float along)
        {
            Vector3 min, max;
            collider.GetBounds(out min, out max);
            float near = 0f;
            float far = float.MaxValue;
            along = 0f;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            along = near;
            return true;
        }
    }
}
