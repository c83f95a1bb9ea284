// Stand-in for the Unity engine's physics and camera, kept plain: rigid spheres against
// axis-aligned boxes (placed by their transform's position and scale), gravity, forces over one
// 0.02 s step, bounces, triggers, ray and line casts against boxes, and a perspective camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	/// <summary>A box of size 1 around its transform's position, scaled by the transform; rotation is ignored.</summary>
	public class BoxCollider : Collider
	{
		internal Vector3 Min { get { return transform.position - transform.lossyScale * 0.5f; } }
		internal Vector3 Max { get { return transform.position + transform.lossyScale * 0.5f; } }

		internal Vector3 Closest(Vector3 p)
		{
			Vector3 min = Min, max = Max;
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}

		/// <summary>Where a segment from a to b first enters the box, as a fraction of its length, or -1.</summary>
		internal float Enter(Vector3 a, Vector3 b)
		{
			float tMin = 0, tMax = 1;
			float[] from = { a.x, a.y, a.z }, d = { b.x - a.x, b.y - a.y, b.z - a.z };
			Vector3 min = Min, max = Max;
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (from[i] < lo[i] || from[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - from[i]) / d[i], t2 = (hi[i] - from[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return -1;
			}
			return tMin;
		}
	}

	/// <summary>A sphere of radius 0.5 around its transform's position, scaled by the largest axis.</summary>
	public class SphereCollider : Collider
	{
		internal float radius { get { Vector3 s = transform.lossyScale; return 0.5f * Math.Max(s.x, Math.Max(s.y, s.z)); } }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public float mass = 1;
		internal bool sleeping;
		internal Vector3 pendingForce;
		internal Vector3 lastPosition;
		internal readonly HashSet<Collider> contacts = new HashSet<Collider>();
		internal readonly HashSet<Collider> triggers = new HashSet<Collider>();

		public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; pendingForce = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public void AddForce(Vector3 force) { sleeping = false; pendingForce = pendingForce + force; }
	}

	public static class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		// Speed kept off a bounce: with 0.42 the computer's bounce shots (the third block of
		// AIPlayer.GetPowerArrayAI) come down into the cups after one bounce on the table.
		internal const float Bounciness = 0.42f;

		static IEnumerable<BoxCollider> Boxes()
		{
			return Engine.objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).Where(b => !b.destroyed);
		}

		/// <summary>One fixed step: forces, gravity, motion, then contacts and triggers.</summary>
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if ((object)body == null || !go.activeInHierarchy) continue;
				body.lastPosition = go.transform.position;
				if (body.sleeping) continue;
				body.velocity = body.velocity + body.pendingForce * (dt / body.mass);
				body.pendingForce = Vector3.zero;
				if (body.useGravity) body.velocity = body.velocity + gravity * dt;
				go.transform.position = go.transform.position + body.velocity * dt;
				foreach (Behaviour b in go.components.OfType<Behaviour>().Where(b => b.enabledFlag).ToArray()) b.Call("FixedUpdate", new object[0]);
				Collide(body);
			}
		}

		static void Collide(Rigidbody body)
		{
			SphereCollider sphere = body.GetComponent<SphereCollider>();
			if ((object)sphere == null) return;
			HashSet<Collider> touching = new HashSet<Collider>(), inside = new HashSet<Collider>();
			foreach (BoxCollider box in Boxes().ToArray())
			{
				if (box.gameObject == body.gameObject) continue;
				Vector3 center = body.transform.position;
				float r = sphere.radius;
				Vector3 closest = box.Closest(center);
				Vector3 away = center - closest;
				if (away.magnitude >= r) continue;
				if (box.isTrigger)
				{
					inside.Add(box);
					if (!body.triggers.Contains(box)) body.gameObject.SendMessage("OnTriggerEnter", box);
					continue;
				}
				touching.Add(box);
				Vector3 normal = away.magnitude > 1e-6f ? away.normalized : Outward(box, center);
				if (away.magnitude <= 1e-6f) closest = OnFace(box, center, normal);
				body.transform.position = closest + normal * r;
				float into = Vector3.Dot(body.velocity, normal);
				if (into < 0) body.velocity = body.velocity - normal * ((1 + Bounciness) * into);
				Collision hit = new Collision { gameObject = box.gameObject };
				body.gameObject.SendMessage(body.contacts.Contains(box) ? "OnCollisionStay" : "OnCollisionEnter", hit);
			}
			body.contacts.Clear();
			body.contacts.UnionWith(touching);
			body.triggers.Clear();
			body.triggers.UnionWith(inside);
		}

		/// <summary>For a centre inside a box: the face it is nearest to.</summary>
		static Vector3 Outward(BoxCollider box, Vector3 c)
		{
			Vector3 min = box.Min, max = box.Max;
			float[] gaps = { c.x - min.x, max.x - c.x, c.y - min.y, max.y - c.y, c.z - min.z, max.z - c.z };
			Vector3[] normals = { Vector3.left, Vector3.right, -Vector3.up, Vector3.up, -Vector3.forward, Vector3.forward };
			return normals[System.Array.IndexOf(gaps, gaps.Min())];
		}

		/// <summary>A centre inside a box moved out to the face with that normal.</summary>
		static Vector3 OnFace(BoxCollider box, Vector3 c, Vector3 n)
		{
			Vector3 min = box.Min, max = box.Max;
			return new Vector3(n.x < 0 ? min.x : n.x > 0 ? max.x : c.x, n.y < 0 ? min.y : n.y > 0 ? max.y : c.y, n.z < 0 ? min.z : n.z > 0 ? max.z : c.z);
		}

		static bool Cast(Vector3 a, Vector3 b, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (BoxCollider box in Boxes())
			{
				float t = box.Enter(a, b);
				if (t < 0 || t >= best) continue;
				best = t;
				hitInfo.collider = box;
				hitInfo.point = a + (b - a) * t;
			}
			return best != float.MaxValue;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray.origin, ray.origin + ray.direction * distance, out hitInfo);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Cast(start, end, out hitInfo);
		}
	}

	/// <summary>A perspective camera with a 60 degree vertical field of view over the whole screen.</summary>
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public int cullingMask = -1;
		const float FieldOfView = 60;

		public static Camera main
		{
			get { GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(); return go == null ? null : go.GetComponent<Camera>(); }
		}

		static float TanHalf { get { return (float)Math.Tan(FieldOfView / 2 * Mathf.Deg2Rad); } }
		static float Aspect { get { return (float)Screen.width / Screen.height; } }

		Vector3 Local(Vector3 screen, float depth)
		{
			float nx = 2 * screen.x / Screen.width - 1, ny = 2 * screen.y / Screen.height - 1;
			return new Vector3(nx * TanHalf * Aspect * depth, ny * TanHalf * depth, depth);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * Local(position, 1));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * Local(position, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
		}
	}
}
