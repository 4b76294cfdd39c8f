// A stand-in for the Unity engine: plain physics, written from the scripts' calls. Not Unity's code.
// Colliders are axis-aligned boxes scaled with their transform; there is no mass or friction. A box
// collider turned about z is a ramp: rays meet its turned faces, and a controller stands on its top face.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	internal struct Box
	{
		public Vector3 min, max;
		public bool Overlaps(Box o)
		{
			for (int i = 0; i < 3; i++)
				if (max[i] <= o.min[i] || o.max[i] <= min[i]) return false;
			return true;
		}
		public bool Holds(Vector3 p)
		{
			for (int i = 0; i < 3; i++)
				if (p[i] < min[i] || p[i] > max[i]) return false;
			return true;
		}
	}

	public class Collider : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger { get; set; }
		/// <summary>
		/// Only the collider's own object is searched, unlike Unity, which also finds a Rigidbody
		/// on a parent.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }

		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.one; } }
		internal bool Live { get { return on && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset; } }

		/// <summary>
		/// The box ignores the transform's rotation, unlike Unity, whose box colliders turn with
		/// their transform.
		/// </summary>
		internal Box Bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 half = new Vector3(Math.Abs(Size.x * s.x), Math.Abs(Size.y * s.y), Math.Abs(Size.z * s.z)) * 0.5f;
				Vector3 c = transform.TransformPoint(Center);
				return new Box { min = c - half, max = c + half };
			}
		}

		internal bool Ramp { get { return this is BoxCollider && transform.rotation.z != 0; } }

		/// <summary>The box in its own transform's space.</summary>
		internal Box Local { get { return new Box { min = Center - Size * 0.5f, max = Center + Size * 0.5f }; } }

		/// <summary>The height of a ramp's top face over x, or NaN where the face does not reach.</summary>
		internal float Top(float x)
		{
			Box l = Local;
			Vector3 a = transform.TransformPoint(new Vector3(0, l.max.y, 0)), b = transform.TransformPoint(new Vector3(1, l.max.y, 0)) - a;
			float u = (x - a.x) / b.x;
			return u < l.min.x || u > l.max.x ? float.NaN : a.y + u * b.y;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 moveDirection { get; internal set; }
	}

	public class CharacterController : Collider
	{
		const float Skin = 0.001f;
		float fallSpeed;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }
		public bool isGrounded { get; private set; }
		internal override Vector3 Center { get { return center; } }
		/// <summary>
		/// The controller is a box of side twice the radius, unlike Unity's capsule.
		/// </summary>
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }

		/// <summary>Moves axis by axis (y, x, z), stopping at solid colliders.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			List<Collider> hits = new List<Collider>();
			for (int axis = 1; axis != -1; axis = axis == 1 ? 0 : axis == 0 ? 2 : -1)
			{
				float d = motion[axis];
				if (d == 0) continue;
				Box b = Bounds;
				Collider stop = null;
				foreach (Collider c in Obstacles())
				{
					Box o = c.Bounds;
					if (c.Ramp)
					{
						if (b.max.z <= o.min.z || o.max.z <= b.min.z) continue;
						float x = (b.min.x + b.max.x) * 0.5f, top = c.Top(axis == 0 ? x + d : x);
						if (axis == 1 && d < 0 && b.min.y >= top - Skin && b.min.y + d < top)
						{ d = Math.Min(0, top - b.min.y + Skin); stop = c; }
						else if (axis == 0 && b.min.y < top - Skin && b.max.y > top) { d = 0; stop = c; }
						continue;
					}
					bool across = true;
					for (int i = 0; i < 3; i++)
						if (i != axis && (b.max[i] <= o.min[i] + Skin || o.max[i] <= b.min[i] + Skin)) across = false;
					if (!across) continue;
					if (d > 0 && b.max[axis] <= o.min[axis] + Skin && b.max[axis] + d > o.min[axis])
					{ d = Math.Max(0, o.min[axis] - b.max[axis] - Skin); stop = c; }
					else if (d < 0 && b.min[axis] >= o.max[axis] - Skin && b.min[axis] + d < o.max[axis])
					{ d = Math.Min(0, o.max[axis] - b.min[axis] + Skin); stop = c; }
				}
				Vector3 step = Vector3.zero;
				step[axis] = d;
				transform.position = transform.position + step;
				if (stop == null) continue;
				hits.Add(stop);
				if (axis == 1) flags |= motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above;
				else flags |= CollisionFlags.Sides;
			}
			isGrounded = (flags & CollisionFlags.Below) != 0 || (motion.y == 0 && Resting());
			foreach (Collider c in hits)
				Engine.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = motion.normalized });
			return flags;
		}

		/// <summary>The solid colliders that stop this controller: all but triggers and its own.</summary>
		IEnumerable<Collider> Obstacles()
		{
			foreach (Collider c in Physics.All())
				if (c != this && !c.isTrigger && !Physics.IsPartOf(c.transform, transform)) yield return c;
		}

		/// <summary>Whether a solid collider lies just under the controller, touching it.</summary>
		bool Resting()
		{
			Box b = Bounds;
			foreach (Collider c in Obstacles())
			{
				Box o = c.Bounds;
				float top = c.Ramp ? c.Top((b.min.x + b.max.x) * 0.5f) : o.max.y;
				if (Math.Abs(b.min.y - top) <= 2 * Skin && b.max.x > o.min.x && o.max.x > b.min.x && b.max.z > o.min.z && o.max.z > b.min.z)
					return true;
			}
			return false;
		}

		/// <summary>Moves at speed per second along the ground, with gravity.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			fallSpeed = isGrounded ? 0 : fallSpeed - 9.81f * Time.deltaTime;
			Move(new Vector3(speed.x, fallSpeed - 0.01f, speed.z) * Time.deltaTime);
			return isGrounded;
		}
	}

	public class Physics
	{
		internal static IEnumerable<Collider> All()
		{
			foreach (GameObject go in Engine.Live())
				foreach (Component c in go.components.ToArray())
					if (c is Collider && ((Collider)c).Live) yield return (Collider)c;
		}

		internal static bool IsPartOf(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity);
		}

		/// <summary>The nearest collider the ray enters within distance; colliders holding the origin are left out.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in All())
			{
				bool ramp = c.Ramp;
				Box b = ramp ? c.Local : c.Bounds;
				Vector3 origin = ramp ? c.transform.InverseTransformPoint(ray.origin) : ray.origin;
				Vector3 direction = ramp ? c.transform.InverseTransformPoint(ray.origin + ray.direction) - origin : ray.direction;
				if (b.Holds(origin)) continue;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int face = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = origin[i], d = direction[i];
					if (Math.Abs(d) < 1e-8f) { miss = o < b.min[i] || o > b.max[i]; continue; }
					float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > enter) { enter = t1; face = i; }
					if (t2 < exit) exit = t2;
				}
				if (miss || enter > exit || enter < 0 || enter > distance || enter >= best) continue;
				best = enter;
				Vector3 normal = Vector3.zero;
				normal[face] = direction[face] > 0 ? -1 : 1;
				if (ramp) normal = c.transform.rotation * normal;
				hitInfo = new RaycastHit { collider = c, distance = enter, point = ray.origin + ray.direction * enter, normal = normal };
			}
			return hitInfo.collider != null;
		}
	}
}
