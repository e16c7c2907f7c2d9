// Stands in for the Unity engine: plain box physics and an orthographic camera. Colliders are
// axis-aligned boxes (rotation left out), raycasts pass through triggers, a free body falls
// straight down until it rests on a collider below it, and a spring joint carries its body
// (in the plane, where its z is frozen).
// There are no forces, no turning, no sliding and no bounce.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Bounds local = LocalBox;
				Vector3 size = Vector3.Scale(local.size, s);
				return new Bounds(transform.position + Vector3.Scale(local.center, s), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			}
		}

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one, center;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public sealed class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		internal float fallSpeed;
		public Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }
	}

	public sealed class SpringJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor, axis;
		public float spring, damper, maxDistance;
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
	}

	public static class Physics
	{
		const float Touch = 0.001f, Gravity = 9.81f;
		internal static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

		static List<T> Active<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Runtime.AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed && (!(c is Collider) || ((Collider)(object)c).enabled)) list.Add((T)c);
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (Collider c in Active<Collider>())
			{
				float d;
				if (c.isTrigger || !Hit(c.bounds, origin, direction, out d) || d > best || d == best && hitInfo.collider != null) continue;
				best = d;
				hitInfo = new RaycastHit { collider = c, distance = d, point = origin + direction * d };
			}
			return hitInfo.collider != null;
		}

		// Slab test of a ray against a box; d is the distance to the entry point.
		static bool Hit(Bounds b, Vector3 o, Vector3 dir, out float d)
		{
			float near = 0, far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { dir.x, dir.y, dir.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			d = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9) { if (os[i] < lo[i] || os[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray that starts inside a box hits it at distance 0 here; Unity's raycast does not
			// report colliders the ray starts inside.
			d = near;
			return near <= far;
		}

		static bool Overlap(Bounds a, Bounds b, bool x = true, bool y = true)
		{
			return (!x || a.min.x <= b.max.x + Touch && b.min.x <= a.max.x + Touch)
				&& (!y || a.min.y <= b.max.y + Touch && b.min.y <= a.max.y + Touch)
				&& a.min.z <= b.max.z + Touch && b.min.z <= a.max.z + Touch;
		}

		/// <summary>One physics step: springs, falling bodies, then the contact messages.</summary>
		internal static void Step()
		{
			List<Rigidbody> held = new List<Rigidbody>();
			foreach (SpringJoint j in Active<SpringJoint>())
				if (j.connectedBody && !j.connectedBody.isKinematic)
				{
					Vector3 to = j.transform.position;
					if ((j.connectedBody.constraints & RigidbodyConstraints.FreezePositionZ) != 0) to.z = j.connectedBody.transform.position.z;
					j.connectedBody.transform.position = to;
					held.Add(j.connectedBody);
				}
			List<Collider> colliders = Active<Collider>();
			foreach (Rigidbody body in Active<Rigidbody>())
				if (!body.isKinematic && !held.Contains(body)) Fall(body, colliders);
				else body.fallSpeed = 0;
			SendContacts(colliders);
		}

		// Falls onto the highest collider under the box, or is lifted onto one that has risen into it.
		static void Fall(Rigidbody body, List<Collider> colliders)
		{
			Collider own = body.GetComponent<Collider>();
			if (own == null) return;
			Bounds box = own.bounds;
			float floor = float.MinValue;
			foreach (Collider c in colliders)
			{
				if (c.isTrigger || c.attachedRigidbody == body) continue;
				Bounds other = c.bounds;
				if (other.min.y < box.min.y + Touch && other.min.x < box.max.x - Touch && box.min.x < other.max.x - Touch && Overlap(box, other, false, false))
					floor = Math.Max(floor, other.max.y);
			}
			body.fallSpeed += Gravity * Time.deltaTime;
			float drop = Math.Min(body.fallSpeed * Time.deltaTime, box.min.y - floor);
			if (drop <= 0) body.fallSpeed = 0;
			if (drop != 0) body.transform.position += Vector3.down * drop;
		}

		static void SendContacts(List<Collider> colliders)
		{
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra != null && ra == rb || !Overlap(a.bounds, b.bounds)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (trigger ? ra == null && rb == null : !Free(ra) && !Free(rb)) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now.Add(pair);
					Send(pair, contacts.Contains(pair) ? "Stay" : "Enter");
				}
			foreach (Tuple<Collider, Collider> pair in contacts)
				if (!now.Contains(pair)) Send(pair, "Exit");
			contacts = now;
		}

		static bool Free(Rigidbody r) { return r != null && !r.isKinematic; }

		static void Send(Tuple<Collider, Collider> pair, string phase)
		{
			bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
			Send(pair.Item1, pair.Item2, trigger, phase);
			Send(pair.Item2, pair.Item1, trigger, phase);
		}

		static void Send(Collider self, Collider other, bool trigger, string phase)
		{
			if (!self || !self.gameObject.activeInHierarchy) return;
			object arg = trigger ? (object)other : new Collision { gameObject = other.gameObject };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Runtime.SendToObject(self.gameObject, message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) Runtime.SendToObject(body.gameObject, message, arg);
		}
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>
		/// Camera rotation is ignored here and in ScreenPointToRay, whose ray always points along
		/// +z; Unity maps through the camera's full rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
		}
	}
}
