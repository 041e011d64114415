// Stand-in for the Unity engine: Physics, the queries against collider bounds and the fixed-step simulation (bodies, contacts, triggers).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		// Every layer but "Ignore Raycast" (2).
		const int DefaultRaycastLayers = ~(1 << 2);
		// Colliders closer than this count as touching (the contact goes on), though not pushed.
		const float ContactSkin = 0.01f;
		// An overlap smaller than this before the move counts as separated.
		const float EntryTolerance = 0.001f;

		static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);

		public static Vector3 gravity
		{
			get { return s_Gravity; }
			set { s_Gravity = value; }
		}

		/// <summary>
		/// This count is fixed and has no setter, and nothing here reads it, whereas Unity lets
		/// scripts set Physics.solverIterationCount.
		/// </summary>
		public static int solverIterationCount
		{
			get { return 7; }
		}

		// ---- Queries ----

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return RaycastClosest(origin, direction, distance, layerMask, out hit);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return RaycastClosest(origin, direction, distance, layerMask, out hitInfo);
		}

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit hit;
			return RaycastClosest(ray.origin, ray.direction, distance, layerMask, out hit);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return RaycastClosest(ray.origin, ray.direction, distance, layerMask, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return RaycastClosest(ray.origin, ray.direction, distance, DefaultRaycastLayers, out hitInfo);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			RaycastHit closest;
			RaycastCore(ray.origin, ray.direction, distance, DefaultRaycastLayers, out closest, hits);
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 d = end - start;
			return RaycastClosest(start, d, d.magnitude, layerMask, out hitInfo);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			return SphereQuery(position, radius, layerMask, null);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return OverlapSphere(position, radius, DefaultRaycastLayers);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			SphereQuery(position, radius, layerMask, found);
			return found.ToArray();
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
		{
			float r2 = radius * radius;
			Vector3 cmin = Vector3.Min(start, end) - new Vector3(radius, radius, radius);
			Vector3 cmax = Vector3.Max(start, end) + new Vector3(radius, radius, radius);
			foreach (Collider c in GameObject.SceneComponents<Collider>(layerMask))
			{
				Vector3 min;
				Vector3 max;
				c.GetWorldBounds(out min, out max);
				if (!Overlap(cmin, cmax, min, max, 0f))
				{
					continue;
				}
				if (SegmentBoxSqrDistance(start, end, min, max) <= r2)
				{
					return true;
				}
			}
			return false;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			if (ReferenceEquals(collider1, null) || ReferenceEquals(collider2, null))
			{
				return;
			}
			s_Ignored.Add(new PairKey(collider1, collider2));
		}

		static bool RaycastClosest(Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit hit)
		{
			return RaycastCore(origin, direction, distance, layerMask, out hit, null);
		}

		// Ray against the bounds of every collider (triggers too, as Unity 3). A collider whose bounds
		// hold the origin is not hit, as in Unity. Fills `all` when given; returns the closest hit.
		static bool RaycastCore(Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit closest, List<RaycastHit> all)
		{
			closest = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f || distance < 0f)
			{
				return false;
			}
			bool found = false;
			float best = float.MaxValue;
			// Each collider is tested as its axis-aligned world bounds, not its real shape, so a
			// ray can hit the empty corners around a sphere or a rotated box where Unity, which
			// casts against the actual shape, reports no hit.
			foreach (Collider c in GameObject.SceneComponents<Collider>(layerMask))
			{
				Vector3 min;
				Vector3 max;
				c.GetWorldBounds(out min, out max);
				float t;
				Vector3 normal;
				if (!RayBox(origin, dir, min, max, out t, out normal) || t > distance)
				{
					continue;
				}
				RaycastHit hit = new RaycastHit(origin + dir * t, normal, t, c);
				if (all != null)
				{
					all.Add(hit);
				}
				if (t < best)
				{
					best = t;
					closest = hit;
					found = true;
				}
			}
			return found;
		}

		static bool SphereQuery(Vector3 position, float radius, int layerMask, List<Collider> found)
		{
			float r2 = radius * radius;
			bool any = false;
			foreach (Collider c in GameObject.SceneComponents<Collider>(layerMask))
			{
				Vector3 min;
				Vector3 max;
				c.GetWorldBounds(out min, out max);
				if (PointBoxSqrDistance(position, min, max) <= r2)
				{
					if (found == null)
					{
						return true;
					}
					found.Add(c);
					any = true;
				}
			}
			return any;
		}

		// Slab test. Fails when the origin is inside the box or the box is behind.
		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tHit, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			int axis = -1;
			float axisSign = 0f;
			tHit = 0f;
			normal = Vector3.zero;
			for (int k = 0; k < 3; k++)
			{
				float ok = Get(o, k);
				float dk = Get(d, k);
				float lo = Get(min, k);
				float hi = Get(max, k);
				if (Math.Abs(dk) < 1e-12f)
				{
					if (ok < lo || ok > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - ok) / dk;
				float t2 = (hi - ok) / dk;
				if (t1 > t2)
				{
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = k;
					axisSign = dk > 0f ? -1f : 1f;
				}
				if (t2 < tmax)
				{
					tmax = t2;
				}
				if (tmin > tmax)
				{
					return false;
				}
			}
			if (axis < 0 || tmin < 0f || tmax < 0f)
			{
				return false;
			}
			tHit = tmin;
			normal = Set(Vector3.zero, axis, axisSign);
			return true;
		}

		static float PointBoxSqrDistance(Vector3 p, Vector3 min, Vector3 max)
		{
			float d = 0f;
			for (int k = 0; k < 3; k++)
			{
				float v = Get(p, k);
				float lo = Get(min, k);
				float hi = Get(max, k);
				if (v < lo)
				{
					d += (lo - v) * (lo - v);
				}
				else if (v > hi)
				{
					d += (v - hi) * (v - hi);
				}
			}
			return d;
		}

		// The distance to a box along a segment is convex, so a golden-section search finds its minimum.
		static float SegmentBoxSqrDistance(Vector3 a, Vector3 b, Vector3 min, Vector3 max)
		{
			Vector3 ab = b - a;
			float lo = 0f;
			float hi = 1f;
			const float g = 0.381966f;
			float x1 = lo + g * (hi - lo);
			float x2 = hi - g * (hi - lo);
			float f1 = PointBoxSqrDistance(a + ab * x1, min, max);
			float f2 = PointBoxSqrDistance(a + ab * x2, min, max);
			for (int i = 0; i < 40 && f1 > 0f && f2 > 0f; i++)
			{
				if (f1 < f2)
				{
					hi = x2;
					x2 = x1;
					f2 = f1;
					x1 = lo + g * (hi - lo);
					f1 = PointBoxSqrDistance(a + ab * x1, min, max);
				}
				else
				{
					lo = x1;
					x1 = x2;
					f1 = f2;
					x2 = hi - g * (hi - lo);
					f2 = PointBoxSqrDistance(a + ab * x2, min, max);
				}
			}
			float best = Math.Min(f1, f2);
			best = Math.Min(best, PointBoxSqrDistance(a, min, max));
			return Math.Min(best, PointBoxSqrDistance(b, min, max));
		}

		static float Get(Vector3 v, int k)
		{
			return k == 0 ? v.x : (k == 1 ? v.y : v.z);
		}

		static Vector3 Set(Vector3 v, int k, float value)
		{
			if (k == 0)
			{
				v.x = value;
			}
			else if (k == 1)
			{
				v.y = value;
			}
			else
			{
				v.z = value;
			}
			return v;
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float skin)
		{
			return amax.x + skin > bmin.x && bmax.x + skin > amin.x
				&& amax.y + skin > bmin.y && bmax.y + skin > amin.y
				&& amax.z + skin > bmin.z && bmax.z + skin > amin.z;
		}

		// How far two boxes overlap along axis k (zero or less: apart or only touching).
		static float Span(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, int k)
		{
			return Math.Min(Get(amax, k), Get(bmax, k)) - Math.Max(Get(amin, k), Get(bmin, k));
		}

		// ---- Bodies (used by Rigidbody) ----

		// The solid colliders attached to the body, on active objects.
		static IEnumerable<Collider> BodyColliders(Rigidbody rb)
		{
			foreach (Component comp in rb.GetComponentsInChildren(typeof(Collider)))
			{
				Collider c = (Collider)comp;
				if (!c.destroyed && !c.isTrigger && c.gameObject.active && ReferenceEquals(c.attachedRigidbody, rb))
				{
					yield return c;
				}
			}
		}

		// Bounds of the solid colliders attached to the body.
		internal static bool BodyBounds(Rigidbody rb, out Vector3 min, out Vector3 max)
		{
			min = Vector3.zero;
			max = Vector3.zero;
			bool any = false;
			foreach (Collider c in BodyColliders(rb))
			{
				Vector3 cmin;
				Vector3 cmax;
				c.GetWorldBounds(out cmin, out cmax);
				if (any)
				{
					min = Vector3.Min(min, cmin);
					max = Vector3.Max(max, cmax);
				}
				else
				{
					min = cmin;
					max = cmax;
					any = true;
				}
			}
			return any;
		}

		// Volume-weighted centre of the solid colliders attached to the body, and their volume.
		internal static bool BodyMassCentre(Rigidbody rb, out Vector3 centre, out float volume)
		{
			centre = Vector3.zero;
			volume = 0f;
			Vector3 sum = Vector3.zero;
			Vector3 plainSum = Vector3.zero;
			int count = 0;
			foreach (Collider c in BodyColliders(rb))
			{
				Vector3 cmin;
				Vector3 cmax;
				c.GetWorldBounds(out cmin, out cmax);
				Vector3 mid = (cmin + cmax) * 0.5f;
				float v = c.Volume();
				sum = sum + mid * v;
				plainSum = plainSum + mid;
				volume += v;
				count++;
			}
			if (count == 0)
			{
				return false;
			}
			centre = volume > 1e-9f ? sum / volume : plainSum / count;
			return true;
		}

		// ---- Simulation ----

		struct Entry
		{
			public Collider collider;
			public GameObject go;
			public Rigidbody body;
			public bool trigger;
			public bool dynamic;
			public Vector3 min;
			public Vector3 max;
		}

		sealed class Pair
		{
			public Collider a;
			public Collider b;
			public Rigidbody bodyA;
			public Rigidbody bodyB;
			public int firstStep;
			public int lastStep;
			public Vector3 relativeVelocity;
			public Vector3 point;
		}

		struct PairKey : IEquatable<PairKey>
		{
			readonly Collider a;
			readonly Collider b;

			public PairKey(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(PairKey o)
			{
				return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			}

			public override bool Equals(object obj)
			{
				return obj is PairKey && Equals((PairKey)obj);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
			}

			public bool Dead
			{
				get { return a.destroyed || b.destroyed; }
			}
		}

		struct Message
		{
			public GameObject target;
			public string name;
			public object argument;
		}

		static readonly HashSet<PairKey> s_Ignored = new HashSet<PairKey>();
		static readonly Dictionary<PairKey, Pair> s_Contacts = new Dictionary<PairKey, Pair>();
		static readonly Dictionary<PairKey, Pair> s_Triggers = new Dictionary<PairKey, Pair>();
		static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
		static readonly List<PairKey> s_Ended = new List<PairKey>();
		static readonly List<Message> s_Messages = new List<Message>();
		static Entry[] s_Entries = new Entry[256];
		static int s_EntryCount;
		static int s_Step;

		// Back to a fresh state (default gravity, no pairs, nothing ignored).
		internal static void Reset()
		{
			s_Gravity = new Vector3(0f, -9.81f, 0f);
			s_Ignored.Clear();
			s_Contacts.Clear();
			s_Triggers.Clear();
			s_Bodies.Clear();
			s_Messages.Clear();
			Array.Clear(s_Entries, 0, s_Entries.Length);
			s_EntryCount = 0;
		}

		// One fixed step: integrate the bodies, push them out of solid colliders, then send the
		// collision and trigger messages.
		internal static void Simulate(float dt)
		{
			s_Step++;
			if ((s_Step & 511) == 0)
			{
				s_Ignored.RemoveWhere(k => k.Dead);
			}
			Gather();
			Integrate(dt);
			ComputeBounds();
			ResolveContacts();
			FindTriggers();
			CollectMessages();
			Deliver();
		}

		static void Gather()
		{
			s_Bodies.Clear();
			s_EntryCount = 0;
			s_Bodies.AddRange(GameObject.SceneComponents<Rigidbody>(~0));
			foreach (Collider c in GameObject.SceneComponents<Collider>(~0))
			{
				if (s_EntryCount == s_Entries.Length)
				{
					Array.Resize(ref s_Entries, s_EntryCount * 2);
				}
				Entry e = new Entry();
				e.collider = c;
				e.go = c.gameObjectRef;
				s_Entries[s_EntryCount++] = e;
			}
		}

		static void Integrate(float dt)
		{
			Vector3 g = s_Gravity;
			for (int i = 0; i < s_Bodies.Count; i++)
			{
				Rigidbody rb = s_Bodies[i];
				if (rb.isKinematic)
				{
					rb.ClearForces();
					continue;
				}
				float mass = rb.mass;
				Vector3 v = rb.velocity + rb.accelSum * dt + rb.deltaVSum;
				Vector3 angularAccel = rb.angularAccelSum;
				if (rb.useGravity)
				{
					v = v + g * dt;
				}
				ConstantForce cf = (ConstantForce)rb.gameObject.GetComponent(typeof(ConstantForce));
				if (cf != null && cf.enabled)
				{
					v = v + cf.force * (dt / mass);
					if (cf.torque.sqrMagnitude > 0f)
					{
						angularAccel = angularAccel + cf.torque * (1f / rb.Inertia());
					}
				}
				v = v * Mathf.Clamp01(1f - rb.drag * dt);
				v = ConfigurableJoint.Drive(rb, v);
				Vector3 w = rb.angularVelocity + angularAccel * dt;
				w = w * Mathf.Clamp01(1f - rb.angularDrag * dt);
				float maxW = rb.maxAngularVelocity;
				if (w.sqrMagnitude > maxW * maxW && maxW >= 0f)
				{
					w = w.normalized * maxW;
				}
				int frozen = rb.constraintBits;
				for (int k = 0; k < 3; k++)
				{
					if ((frozen & (Rigidbody.FreezePosX << k)) != 0)
					{
						v = Set(v, k, 0f);
					}
					if ((frozen & (Rigidbody.FreezeRotX << k)) != 0)
					{
						w = Set(w, k, 0f);
					}
				}
				rb.velocity = v;
				rb.angularVelocity = w;
				rb.ClearForces();

				Transform t = rb.transform;
				Vector3 move = v * dt;
				float wm = w.magnitude;
				if (wm > 1e-6f)
				{
					// Rotate about the centre of mass.
					Vector3 com = rb.worldCenterOfMass;
					Quaternion q = Quaternion.AngleAxis(wm * dt * Mathf.Rad2Deg, w / wm);
					Vector3 pos = t.position;
					t.rotation = q * t.rotation;
					move = move + (com + q * (pos - com) - pos);
				}
				if (move.x != 0f || move.y != 0f || move.z != 0f)
				{
					t.position = t.position + move;
				}
				rb.stepMove = move;
				rb.moveStep = s_Step;
			}
		}

		static void ComputeBounds()
		{
			for (int i = 0; i < s_EntryCount; i++)
			{
				Collider c = s_Entries[i].collider;
				Rigidbody body = c.attachedRigidbody;
				if (body != null && body.destroyed)
				{
					body = null;
				}
				s_Entries[i].body = body;
				s_Entries[i].trigger = c.isTrigger;
				s_Entries[i].dynamic = body != null && !body.isKinematic && body.gameObject.active;
				c.GetWorldBounds(out s_Entries[i].min, out s_Entries[i].max);
			}
		}

		static Vector3 BodyMove(Rigidbody rb)
		{
			if (rb == null)
			{
				return Vector3.zero;
			}
			return rb.moveStep == s_Step ? rb.stepMove : Vector3.zero;
		}

		static bool Participates(ref Entry e)
		{
			return e.body == null || e.body.detectCollisions;
		}

		// A moving (non-kinematic) body's solid colliders are pushed out of the other solid colliders
		// they overlap, along the axis of least penetration among the axes it entered by.
		static void ResolveContacts()
		{
			for (int i = 0; i < s_EntryCount; i++)
			{
				if (!s_Entries[i].dynamic || s_Entries[i].trigger || !Participates(ref s_Entries[i]))
				{
					continue;
				}
				Rigidbody rb = s_Entries[i].body;
				for (int j = 0; j < s_EntryCount; j++)
				{
					if (j == i || s_Entries[j].trigger || ReferenceEquals(s_Entries[j].body, rb) || !Participates(ref s_Entries[j]))
					{
						continue;
					}
					Vector3 amin = s_Entries[i].min;
					Vector3 amax = s_Entries[i].max;
					Vector3 bmin = s_Entries[j].min;
					Vector3 bmax = s_Entries[j].max;
					if (!Overlap(amin, amax, bmin, bmax, ContactSkin))
					{
						continue;
					}
					Collider ca = s_Entries[i].collider;
					Collider cb = s_Entries[j].collider;
					PairKey key = new PairKey(ca, cb);
					if (s_Ignored.Count > 0 && s_Ignored.Contains(key))
					{
						continue;
					}
					Rigidbody other = s_Entries[j].body;
					Vector3 vb = other != null ? other.velocity : Vector3.zero;
					Vector3 point = (Vector3.Max(amin, bmin) + Vector3.Min(amax, bmax)) * 0.5f;
					RecordPair(s_Contacts, key, ca, cb, rb, other, rb.velocity - vb, point);
					Push(i, j, rb, other);
				}
			}
		}

		/// <summary>
		/// A push only shifts the body's position along one world axis and never turns it, apart
		/// from the spin Roll gives a sphere. Unity's solver works on the real shapes and can also
		/// rotate a body on impact.
		/// </summary>
		static void Push(int i, int j, Rigidbody rb, Rigidbody other)
		{
			Vector3 amin = s_Entries[i].min;
			Vector3 amax = s_Entries[i].max;
			Vector3 bmin = s_Entries[j].min;
			Vector3 bmax = s_Entries[j].max;
			for (int k = 0; k < 3; k++)
			{
				if (Span(amin, amax, bmin, bmax, k) <= 0f)
				{
					// Only touching: nothing to push.
					return;
				}
			}
			Vector3 rel = BodyMove(rb) - BodyMove(other);
			int frozen = rb.constraintBits;
			int bestAxis = -1;
			float bestDepth = float.MaxValue;
			float bestSign = 0f;
			// First pass: only the axes the body entered by; second pass: any free axis.
			for (int pass = 0; pass < 2 && bestAxis < 0; pass++)
			{
				for (int k = 0; k < 3; k++)
				{
					if ((frozen & (Rigidbody.FreezePosX << k)) != 0)
					{
						continue;
					}
					float alo = Get(amin, k);
					float ahi = Get(amax, k);
					float blo = Get(bmin, k);
					float bhi = Get(bmax, k);
					float m = Get(rel, k);
					bool fromBelow = ahi - m <= blo + EntryTolerance;
					bool fromAbove = alo - m >= bhi - EntryTolerance;
					float sign;
					if (pass == 0)
					{
						if (!fromBelow && !fromAbove)
						{
							continue;
						}
						sign = fromBelow ? -1f : 1f;
					}
					else
					{
						sign = (alo + ahi) < (blo + bhi) ? -1f : 1f;
					}
					float depth = sign < 0f ? ahi - blo : bhi - alo;
					if (depth < bestDepth)
					{
						bestDepth = depth;
						bestAxis = k;
						bestSign = sign;
					}
				}
			}
			if (bestAxis < 0 || bestDepth <= 0f)
			{
				return;
			}
			// Of two moving bodies under gravity, the upper one yields: the lower is not pushed down
			// (into its own support), so a body can rest on another. One without gravity gives way,
			// but no further than a collider without a body, or a kinematic one, lets it.
			if (bestAxis == 1 && bestSign < 0f && other != null && !other.isKinematic && rb.useGravity)
			{
				return;
			}
			if (other != null)
			{
				bestDepth = Math.Min(bestDepth, Room(rb, j, bestAxis, bestSign));
				if (bestDepth <= 0f)
				{
					return;
				}
			}
			Vector3 delta = Set(Vector3.zero, bestAxis, bestSign * bestDepth);
			Transform t = rb.transform;
			t.position = t.position + delta;
			for (int n = 0; n < s_EntryCount; n++)
			{
				if (ReferenceEquals(s_Entries[n].body, rb))
				{
					s_Entries[n].min = s_Entries[n].min + delta;
					s_Entries[n].max = s_Entries[n].max + delta;
				}
			}
			if (rb.moveStep == s_Step)
			{
				rb.stepMove = rb.stepMove + delta;
			}
			// Only the velocity component pointing into the other collider is zeroed, so there is
			// no bounce and no friction. Unity's solver applies the colliders' materials for both.
			Vector3 v = rb.velocity;
			if (Get(v, bestAxis) * bestSign < 0f)
			{
				rb.velocity = Set(v, bestAxis, 0f);
			}
			SphereCollider sphere = s_Entries[i].collider as SphereCollider;
			if (sphere != null && bestAxis == 1 && bestSign > 0f && (rb.constraintBits & Rigidbody.FreezeRotAll) == 0)
			{
				Roll(rb, other, sphere.WorldRadius(), Vector3.up);
			}
		}

		// How far the body may be pushed along the axis before one of its colliders enters a
		// collider without a body or a kinematic one (other than the pusher) that lies ahead.
		static float Room(Rigidbody rb, int pusher, int axis, float sign)
		{
			float room = float.MaxValue;
			for (int m = 0; m < s_EntryCount; m++)
			{
				if (!ReferenceEquals(s_Entries[m].body, rb) || s_Entries[m].trigger)
				{
					continue;
				}
				for (int n = 0; n < s_EntryCount; n++)
				{
					if (n == pusher || s_Entries[n].dynamic || s_Entries[n].trigger || ReferenceEquals(s_Entries[n].body, rb) || !Participates(ref s_Entries[n]))
					{
						continue;
					}
					bool across = true;
					for (int k = 0; k < 3; k++)
					{
						if (k != axis && Span(s_Entries[m].min, s_Entries[m].max, s_Entries[n].min, s_Entries[n].max, k) <= EntryTolerance)
						{
							across = false;
						}
					}
					float near = sign < 0f ? -Get(s_Entries[n].max, axis) : Get(s_Entries[n].min, axis);
					float far = sign < 0f ? -Get(s_Entries[n].min, axis) : Get(s_Entries[n].max, axis);
					float front = sign < 0f ? -Get(s_Entries[m].min, axis) : Get(s_Entries[m].max, axis);
					if (!across || far <= front || (s_Ignored.Count > 0 && s_Ignored.Contains(new PairKey(s_Entries[m].collider, s_Entries[n].collider))))
					{
						continue;
					}
					room = Math.Min(room, Math.Max(0f, near - front));
				}
			}
			return room;
		}

		// A sphere resting on a surface (normal n) rolls as on a rough one: the speed of its contact
		// point along the surface is taken away, shared between its speed and its spin as for a
		// solid sphere, so that afterwards the point moves with the surface.
		static void Roll(Rigidbody rb, Rigidbody surface, float radius, Vector3 n)
		{
			Vector3 u = rb.velocity + Vector3.Cross(rb.angularVelocity, n * -radius);
			if (surface != null)
			{
				u = u - surface.velocity;
			}
			Vector3 slip = u - n * Vector3.Dot(u, n);
			rb.velocity = rb.velocity - slip * (2f / 7f);
			rb.angularVelocity = rb.angularVelocity + Vector3.Cross(n, slip) * (5f / (7f * radius));
		}

		// Trigger pairs: a trigger's bounds overlap another collider's, with a Rigidbody on one side.
		static void FindTriggers()
		{
			for (int i = 0; i < s_EntryCount; i++)
			{
				if (!s_Entries[i].trigger || !Participates(ref s_Entries[i]))
				{
					continue;
				}
				Rigidbody ri = s_Entries[i].body;
				for (int j = 0; j < s_EntryCount; j++)
				{
					if (j == i || (s_Entries[j].trigger && j < i) || !Participates(ref s_Entries[j]))
					{
						continue;
					}
					Rigidbody rj = s_Entries[j].body;
					if (ri == null ? rj == null : ReferenceEquals(ri, rj))
					{
						continue;
					}
					if (!Overlap(s_Entries[i].min, s_Entries[i].max, s_Entries[j].min, s_Entries[j].max, 0f))
					{
						continue;
					}
					Collider ca = s_Entries[i].collider;
					Collider cb = s_Entries[j].collider;
					PairKey key = new PairKey(ca, cb);
					if (s_Ignored.Count > 0 && s_Ignored.Contains(key))
					{
						continue;
					}
					RecordPair(s_Triggers, key, ca, cb, ri, rj, Vector3.zero, Vector3.zero);
				}
			}
		}

		static void RecordPair(Dictionary<PairKey, Pair> pairs, PairKey key, Collider a, Collider b, Rigidbody bodyA, Rigidbody bodyB, Vector3 relativeVelocity, Vector3 point)
		{
			Pair p;
			if (!pairs.TryGetValue(key, out p))
			{
				p = new Pair();
				p.a = a;
				p.b = b;
				p.firstStep = s_Step;
				pairs.Add(key, p);
			}
			else if (p.lastStep == s_Step)
			{
				return;
			}
			if (!ReferenceEquals(p.a, a))
			{
				// Keep the pair's own order of sides.
				Collider c = a;
				a = b;
				b = c;
				Rigidbody r = bodyA;
				bodyA = bodyB;
				bodyB = r;
				relativeVelocity = -relativeVelocity;
			}
			p.bodyA = bodyA;
			p.bodyB = bodyB;
			p.lastStep = s_Step;
			p.relativeVelocity = relativeVelocity;
			p.point = point;
		}

		static void CollectMessages()
		{
			s_Messages.Clear();
			CollectFrom(s_Triggers, true);
			CollectFrom(s_Contacts, false);
		}

		static void CollectFrom(Dictionary<PairKey, Pair> pairs, bool trigger)
		{
			s_Ended.Clear();
			foreach (KeyValuePair<PairKey, Pair> kv in pairs)
			{
				Pair p = kv.Value;
				string name;
				if (p.lastStep == s_Step)
				{
					name = p.firstStep == s_Step ? "Enter" : "Stay";
				}
				else
				{
					s_Ended.Add(kv.Key);
					// A destroyed or deactivated side ends the pair without a message (as Unity 3).
					if (p.a.destroyed || p.b.destroyed || !p.a.gameObject.active || !p.b.gameObject.active)
					{
						continue;
					}
					name = "Exit";
				}
				if (trigger)
				{
					AddMessages(p.a, p.bodyA, "OnTrigger" + name, p.b);
					AddMessages(p.b, p.bodyB, "OnTrigger" + name, p.a);
				}
				else
				{
					string message = "OnCollision" + name;
					AddMessages(p.a, p.bodyA, message, new Collision(p.a, p.b, p.bodyB, p.relativeVelocity, p.point));
					AddMessages(p.b, p.bodyB, message, new Collision(p.b, p.a, p.bodyA, -p.relativeVelocity, p.point));
				}
			}
			foreach (PairKey k in s_Ended)
			{
				pairs.Remove(k);
			}
		}

		static void AddMessages(Collider c, Rigidbody body, string name, object argument)
		{
			Message m = new Message();
			m.target = c.gameObject;
			m.name = name;
			m.argument = argument;
			s_Messages.Add(m);
			if (body != null && !ReferenceEquals(body.gameObject, c.gameObject))
			{
				m.target = body.gameObject;
				s_Messages.Add(m);
			}
		}

		static void Deliver()
		{
			Message[] messages = s_Messages.ToArray();
			s_Messages.Clear();
			for (int i = 0; i < messages.Length; i++)
			{
				GameObject go = messages[i].target;
				if (go.destroyed || !go.active)
				{
					continue;
				}
				go.SendMessage(messages[i].name, messages[i].argument, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
