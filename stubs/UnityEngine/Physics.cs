// Stand-in for Unity's physics (not Unity's code). Nothing detects collisions: the host's part
// delivers contacts with SendMessage ("OnTriggerEnter", collider) or ("OnCollisionEnter", new
// Collision (collider, point)). Bodies that are not kinematic move by their velocity each fixed
// step, and Raycast takes each collider as a sphere around its transform.
namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public float mass = 1f;

		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += force * ((mode == ForceMode.Impulse ? 1f : Time.deltaTime) / mass);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual float reach { get { return 0.5f; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3 (1f, 1f, 1f);

		internal override float reach { get { return System.Math.Max (size.x, System.Math.Max (size.y, size.z)) / 2f; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;

		internal override float reach { get { return radius; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; }

		public ContactPoint (Vector3 point) { this.point = point; }
	}

	public class Collision
	{
		public Collider collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public ContactPoint[] contacts { get; }

		public Collision (Collider collider, Vector3 point)
		{
			this.collider = collider;
			contacts = new [] { new ContactPoint (point) };
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest enabled collider of an active object that the ray meets; as in Unity, a
		// collider whose shape contains the origin is skipped.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit ();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (GameObject g in PlayerLoop.objects)
				if (g.activeInHierarchy && g.GetComponent<Collider> () is Collider c && c.enabled) {
					Vector3 toCentre = g.transform.position - origin;
					float along = Vector3.Dot (toCentre, d);
					float side = toCentre.sqrMagnitude - along * along;
					if (side > c.reach * c.reach || toCentre.sqrMagnitude < c.reach * c.reach) continue;
					float half = (float)System.Math.Sqrt (c.reach * c.reach - side);
					float t = along - half;
					if (t < 0f || t >= best) continue;
					best = t;
					hitInfo = new RaycastHit { point = origin + d * t, collider = c };
				}
			return best < float.MaxValue;
		}
	}
}
