// Stand-in for Unity's physics: no forces or gravity, only contacts. Each frame a body with a
// Rigidbody that comes inside a BoxCollider (an axis-aligned box in world space) sends
// OnTriggerEnter (a trigger) or OnCollisionEnter (a solid box) to its scripts. Raycasts hit
// nothing: no script of the game casts rays in a scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		internal readonly HashSet<Collider> inside = new HashSet<Collider>();

		/// <summary>No motion is simulated: the game's scripts move the bodies themselves.</summary>
		public void AddForce(Vector3 force, ForceMode mode) { }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Contains(Vector3 point)
		{
			Vector3 c = transform.position + center;
			return System.Math.Abs(point.x - c.x) <= size.x / 2 && System.Math.Abs(point.y - c.y) <= size.y / 2
				&& System.Math.Abs(point.z - c.z) <= size.z / 2;
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct Ray
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectOfType<Camera>(); } }

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
	}

	public static class LayerMask
	{
		public static int GetMask(params string[] layerNames) { return 0; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		internal static void Simulate()
		{
			List<BoxCollider> boxes = Engine.objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
			foreach (Rigidbody body in Engine.objects.SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
			{
				if (!body.gameObject.activeInHierarchy)
				{
					body.inside.Clear();
					continue;
				}
				foreach (BoxCollider box in boxes.Where(b => b.gameObject != body.gameObject))
				{
					if (!box.Contains(body.transform.position))
					{
						body.inside.Remove(box);
					}
					else if (body.inside.Add(box))
					{
						if (box.isTrigger) Engine.SendToObject(body.gameObject, "OnTriggerEnter", box);
						else Engine.SendToObject(body.gameObject, "OnCollisionEnter", new Collision { gameObject = box.gameObject });
					}
				}
			}
		}
	}
}
