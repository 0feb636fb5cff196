// Stand-in for the Unity engine: Physics (plain box physics, triggers and ray casts).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        const float AngularDrag = 0.05f;   // Unity's default angularDrag
        const float Restitution = 0.3f;
        const float MinBounceSpeed = 0.5f;
        const float ContactFriction = 8f;      // per second, on horizontal speed and spin while touching
        const float MaxAngularSpeed = 50f;     // Unity's default maxAngularVelocity
        const float RestLinearSpeed = 0.25f;
        const float RestAngularSpeed = 0.5f;
        const int RestStepsToSleep = 5;
        const float MaxContactTime = 1.5f;

        static HashSet<Pair> _pairs = new HashSet<Pair>();

        /// <summary>
        /// Hits come back sorted by distance here, while Unity's RaycastAll returns them in no set
        /// order, and only colliders with a box shape can be hit.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            if (dir.sqrMagnitude == 0f)
                return hits.ToArray();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!IsLive(c) || !c.GetLocalBox(out Vector3 center, out Vector3 size))
                    continue;
                Matrix4x4 toLocal = c.transform.worldToLocalMatrix;
                Vector3 o = toLocal.MultiplyPoint3x4(origin);
                Vector3 d = toLocal.MultiplyVector(dir);
                Vector3 lo = center - size * 0.5f;
                Vector3 hi = center + size * 0.5f;
                float tMin = 0f;
                float tMax = float.PositiveInfinity;
                bool hit = true;
                for (int i = 0; i < 3 && hit; i++)
                {
                    if (Math.Abs(d[i]) < 1e-12f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i])
                            hit = false;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i];
                    float t2 = (hi[i] - o[i]) / d[i];
                    if (t1 > t2)
                    {
                        float tmp = t1;
                        t1 = t2;
                        t2 = tmp;
                    }
                    tMin = Math.Max(tMin, t1);
                    tMax = Math.Min(tMax, t2);
                    if (tMin > tMax)
                        hit = false;
                }
                if (!hit)
                    continue;
                // A ray that starts inside a collider does not hit it, as in Unity.
                if (InsideBox(o, lo, hi))
                    continue;
                hits.Add(new RaycastHit { collider = c, distance = tMin });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool InsideBox(Vector3 p, Vector3 lo, Vector3 hi)
        {
            return p.x > lo.x && p.x < hi.x && p.y > lo.y && p.y < hi.y && p.z > lo.z && p.z < hi.z;
        }

        /// <summary>
        /// Bodies fall under gravity and rest only on static or kinematic boxes beneath them; they
        /// never push each other or meet a wall from the side, unlike Unity, which resolves
        /// contacts between all colliders.
        /// </summary>
        internal static void Simulate(float dt)
        {
            Collider[] found = Object.FindObjectsOfType<Collider>();
            List<Collider> live = new List<Collider>();
            Dictionary<Collider, Rigidbody> attached = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance as IEqualityComparer<Collider>);
            foreach (Collider c in found)
            {
                if (!IsLive(c))
                    continue;
                live.Add(c);
                attached[c] = c.attachedRigidbody;
            }

            List<Bounds> statics = new List<Bounds>();
            foreach (Collider c in live)
            {
                Rigidbody rb = attached[c];
                if (!c.isTrigger && (rb == null || rb.isKinematic) && c.GetLocalBox(out _, out _))
                    statics.Add(c.bounds);
            }

            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb == null || rb.isKinematic || rb.IsSleeping() || !rb.gameObject.activeInHierarchy)
                    continue;
                List<Collider> own = new List<Collider>();
                foreach (Collider c in live)
                {
                    if (!c.isTrigger && ReferenceEquals(attached[c], rb) && c.GetLocalBox(out _, out _))
                        own.Add(c);
                }
                StepBody(rb, own, statics, dt);
            }

            UpdateTriggers(live, attached);
        }

        static void StepBody(Rigidbody rb, List<Collider> own, List<Bounds> statics, float dt)
        {
            Transform t = rb.transform;
            Vector3 v = rb.velocity;
            Vector3 w = rb.angularVelocity;
            v += gravity * dt;
            w *= 1f / (1f + AngularDrag * dt);
            if (w.magnitude > MaxAngularSpeed)
                w = w.normalized * MaxAngularSpeed;

            t.position = t.position + v * dt;
            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f)
                t.rotation = Quaternion.Normalize(Quaternion.AngleAxis(angle, w) * t.rotation);

            bool contact = false;
            float top = 0f;
            if (own.Count > 0)
            {
                Bounds box = BodyBounds(own);
                contact = FindSupport(box, statics, out top);
                if (contact)
                {
                    t.position = t.position + new Vector3(0f, top - box.min.y, 0f);
                    if (v.y < 0f)
                    {
                        // A bounce tips the body over another axis, so that it tumbles.
                        if (v.y < -MinBounceSpeed)
                            w = new Vector3(w.y, w.z, w.x);
                        // Restitution is fixed here, whereas with Unity's default physic material
                        // a landing body does not bounce at all.
                        v.y = -v.y * Restitution;
                        if (v.y < MinBounceSpeed)
                            v.y = 0f;
                    }
                    // Friction here is a fixed exponential decay of horizontal speed and spin, not
                    // Unity's friction coefficients from the colliders' materials.
                    float f = Mathf.Exp(-ContactFriction * dt);
                    v.x *= f;
                    v.z *= f;
                    w *= f;
                }
            }
            rb.SetMotion(v, w);

            if (!contact)
            {
                rb.RestSteps = 0;
                return;
            }
            rb.ContactTime += dt;
            if (v.magnitude < RestLinearSpeed && w.magnitude < RestAngularSpeed)
                rb.RestSteps++;
            else
                rb.RestSteps = 0;
            // A body also goes to sleep after a fixed time in contact, and sleeping snaps it to
            // the nearest axis-aligned rotation on its support; Unity sleeps bodies by an energy
            // threshold and never turns them when they do.
            if (rb.RestSteps >= RestStepsToSleep || rb.ContactTime >= MaxContactTime)
            {
                t.rotation = NearestFaceAligned(t.rotation);
                Bounds box = BodyBounds(own);
                t.position = t.position + new Vector3(0f, top - box.min.y, 0f);
                rb.Sleep();
            }
        }

        // The highest top among the statics the box has sunk into from above.
        static bool FindSupport(Bounds box, List<Bounds> statics, out float top)
        {
            bool found = false;
            top = float.NegativeInfinity;
            Vector3 bmin = box.min, bmax = box.max;
            foreach (Bounds s in statics)
            {
                Vector3 smin = s.min, smax = s.max;
                if (bmin.x >= smax.x || smin.x >= bmax.x || bmin.z >= smax.z || smin.z >= bmax.z)
                    continue;
                if (bmin.y < smax.y && box.center.y > smax.y && smax.y > top)
                {
                    top = smax.y;
                    found = true;
                }
            }
            return found;
        }

        static Bounds BodyBounds(List<Collider> own)
        {
            Bounds b = own[0].bounds;
            for (int i = 1; i < own.Count; i++)
                b.Encapsulate(own[i].bounds);
            return b;
        }

        static Quaternion NearestFaceAligned(Quaternion q)
        {
            Quaternion best = q;
            float bestDot = -1f;
            for (int x = 0; x < 4; x++)
            {
                for (int y = 0; y < 4; y++)
                {
                    for (int z = 0; z < 4; z++)
                    {
                        Quaternion c = Quaternion.Euler(x * 90f, y * 90f, z * 90f);
                        float d = Math.Abs(Quaternion.Dot(q, c));
                        if (d > bestDot)
                        {
                            bestDot = d;
                            best = c;
                        }
                    }
                }
            }
            return best;
        }

        // Scalar moment of inertia from the body's boxes (a solid box, averaged over its axes).
        internal static float Inertia(Rigidbody rb)
        {
            List<Collider> own = new List<Collider>();
            foreach (Collider c in rb.GetComponentsInChildren<Collider>())
            {
                if (!c.isTrigger && ReferenceEquals(c.attachedRigidbody, rb) && c.GetLocalBox(out _, out _))
                    own.Add(c);
            }
            Vector3 s = own.Count > 0 ? BodyBounds(own).size : Vector3.one;
            // Unity keeps an inertia tensor per axis, but here one scalar from the combined
            // bounding box serves every axis.
            float i = rb.mass * (s.x * s.x + s.y * s.y + s.z * s.z) / 18f;
            return i > 1e-6f ? i : 1e-6f;
        }

        static void UpdateTriggers(List<Collider> live, Dictionary<Collider, Rigidbody> attached)
        {
            Bounds[] bounds = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++)
                bounds[i] = live[i].bounds;

            HashSet<Pair> now = new HashSet<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i];
                if (!a.isTrigger)
                    continue;
                Rigidbody ra = attached[a];
                for (int j = 0; j < live.Count; j++)
                {
                    if (j == i)
                        continue;
                    Collider b = live[j];
                    Rigidbody rbb = attached[b];
                    if (ra == null && rbb == null)
                        continue;
                    if (ra != null && ReferenceEquals(ra, rbb))
                        continue;
                    if (Overlap(bounds[i], bounds[j]))
                        now.Add(new Pair(a, b));
                }
            }

            List<Pair> exits = new List<Pair>();
            foreach (Pair p in _pairs)
            {
                if (!now.Contains(p))
                    exits.Add(p);
            }
            List<Pair> enters = new List<Pair>();
            List<Pair> stays = new List<Pair>();
            foreach (Pair p in now)
            {
                if (_pairs.Contains(p))
                    stays.Add(p);
                else
                    enters.Add(p);
            }
            _pairs = now;

            foreach (Pair p in exits)
                Send("OnTriggerExit", p);
            foreach (Pair p in enters)
                Send("OnTriggerEnter", p);
            foreach (Pair p in stays)
                Send("OnTriggerStay", p);
        }

        // A side that was destroyed gets nothing; the other still hears about it.
        static void Send(string message, Pair p)
        {
            if (p.A != null)
                p.A.gameObject.Message(message, p.B);
            if (p.B != null)
                p.B.gameObject.Message(message, p.A);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
        }

        static bool IsLive(Collider c)
        {
            return c != null && c.gameObject.activeInHierarchy;
        }

        internal static Matrix4x4 LocalToWorld(Transform t)
        {
            return Matrix4x4.Affine(t.TransformPoint);
        }

        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider A;
            public readonly Collider B;

            public Pair(Collider a, Collider b)
            {
                A = a;
                B = b;
            }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A));
            }

            public override bool Equals(object obj) => obj is Pair p && Equals(p);

            public override int GetHashCode() => RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
        }
    }
}
