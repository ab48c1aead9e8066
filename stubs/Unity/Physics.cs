// Stand-in for Unity's physics: box colliders (rotation ignored) for Raycast and SphereCast, trigger
// enter/exit checked each fixed step, and rigidbodies that move by their velocity and forces, slowed by
// drag (no gravity, no collision response). Joints only keep their settings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.one; } }

		internal void Bounds(float grow, out Vector3 min, out Vector3 max)
		{
			// Center and Size are used in world units without the transform's rotation or scale.
			// In Unity a collider's center and size are local to its transform.
			Vector3 c = transform.position + Center, h = Size / 2 + Vector3.one * grow;
			min = c - h;
			max = c + h;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f;
		public Vector3 center, velocity;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126
	}

	public enum ForceMode { Force, Acceleration }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;
		public bool isKinematic, useGravity = true;
		public float drag, mass = 1, maxAngularVelocity = 7, sleepThreshold = 0.005f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { position = p; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force) force = force / mass;
			// The velocity changes at once, scaled by deltaTime. Unity stores the force and
			// applies it in the next physics step.
			velocity = velocity + force * Time.deltaTime;
		}

		bool Frozen(RigidbodyConstraints c) { return (constraints & c) != 0; }

		internal void Step(float dt)
		{
			if (isKinematic) return;
			velocity = velocity * (1 / (1 + drag * dt));
			Vector3 v = new Vector3(Frozen(RigidbodyConstraints.FreezePositionX) ? 0 : velocity.x,
				Frozen(RigidbodyConstraints.FreezePositionY) ? 0 : velocity.y, Frozen(RigidbodyConstraints.FreezePositionZ) ? 0 : velocity.z);
			position = position + v * dt;
			Vector3 w = new Vector3(Frozen(RigidbodyConstraints.FreezeRotationX) ? 0 : angularVelocity.x,
				Frozen(RigidbodyConstraints.FreezeRotationY) ? 0 : angularVelocity.y, Frozen(RigidbodyConstraints.FreezeRotationZ) ? 0 : angularVelocity.z);
			// maxAngularVelocity is not applied here. Unity clamps the angular speed to it.
			if (w.magnitude > 0) rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rotation;
		}
	}

	public struct JointSpring
	{
		public float spring, damper, targetPosition;
	}

	public class HingeJoint : Component
	{
		public JointSpring spring;
	}

	public class SpringJoint : Component { }

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		static IEnumerable<Collider> Colliders(Game game)
		{
			return game.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Cast(origin, 0, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, 0, direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// Nearest hit first; a box that holds the origin is not hit, as in Unity.
		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (Collider c in Colliders(Game.Current))
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				c.Bounds(radius, out min, out max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(dir[i]) < 1e-6f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
					float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (miss || near < 0 || near > maxDistance || near >= best) continue;
				best = near;
				// For SphereCast this point is where the sphere's centre stops. Unity reports the
				// contact on the collider's surface.
				hitInfo = new RaycastHit { collider = c, distance = near, point = origin + d * near };
			}
			return hitInfo.collider != null;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(0, out amin, out amax);
			b.Bounds(0, out bmin, out bmax);
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		static readonly Dictionary<Game, HashSet<Tuple<Collider, Collider>>> touching = new Dictionary<Game, HashSet<Tuple<Collider, Collider>>>();

		// One fixed step: move the bodies, then send OnTriggerEnter / OnTriggerExit to both objects.
		internal static void Step(Game game)
		{
			foreach (Rigidbody rb in game.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
				rb.Step(Time.deltaTime);
			HashSet<Tuple<Collider, Collider>> was;
			if (!touching.TryGetValue(game, out was)) touching[game] = was = new HashSet<Tuple<Collider, Collider>>();
			List<Collider> all = Colliders(game).ToList();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			// Neither object needs a Rigidbody or CharacterController here. Unity sends trigger
			// messages only when one is present.
			foreach (Collider t in all.Where(c => c.isTrigger))
				foreach (Collider o in all)
					if (o.gameObject != t.gameObject && !(o.isTrigger && now.Contains(Tuple.Create(o, t))) && Overlap(t, o))
						now.Add(Tuple.Create(t, o));
			foreach (Tuple<Collider, Collider> p in now.Where(p => !was.Contains(p)).ToList()) Tell(game, p, "OnTriggerEnter");
			foreach (Tuple<Collider, Collider> p in was.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed).ToList()) Tell(game, p, "OnTriggerExit");
			touching[game] = now;
		}

		static void Tell(Game game, Tuple<Collider, Collider> pair, string message)
		{
			// Disabled behaviours are skipped here. Unity also sends trigger messages to disabled
			// MonoBehaviours.
			foreach (MonoBehaviour b in pair.Item1.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) game.Call(b, message, pair.Item2, true);
			foreach (MonoBehaviour b in pair.Item2.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) game.Call(b, message, pair.Item1, true);
		}
	}
}
