// Stand-in for the Unity engine, not the engine itself: plain physics on a flat ground at y = 0,
// with trigger contacts between spheres and upright capsules and no solid contact.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Vector3 center;
		public float radius = 0.5f;

		// The shape as a segment swept by a sphere of the radius.
		internal virtual float HalfLength { get { return 0; } }
	}

	public class SphereCollider : Collider
	{
	}

	/// <summary>
	/// An upright capsule that moves on the ground.
	/// </summary>
	public class CharacterController : Collider
	{
		public float height = 2.0f;

		internal override float HalfLength { get { return Math.Max(0, height / 2 - radius); } }

		/// <summary>
		/// Moves by the velocity's x and z times deltaTime and keeps the controller on the ground.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			Vector3 p = transform.position + new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			p.y = 0;
			transform.position = p;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}

	public static class Physics
	{
		static readonly HashSet<Tuple<int, int>> ignoredLayers = new HashSet<Tuple<int, int>>();
		internal static Dictionary<Tuple<int, int>, Collider[]> contacts = new Dictionary<Tuple<int, int>, Collider[]>();
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>
		/// Takes the pair of layers out of all contacts, as the project's physics settings would.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			Tuple<int, int> pair = LayerPair(layer1, layer2);
			if (ignore)
			{
				ignoredLayers.Add(pair);
			}
			else
			{
				ignoredLayers.Remove(pair);
			}
		}

		// Moves the bodies, then sends OnTriggerEnter for each pair that begins to overlap and
		// OnTriggerExit for each that stops, or whose collider is disabled or gone.
		internal static void Simulate()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
			{
				body.velocity += gravity * Time.deltaTime;
				Vector3 p = body.transform.position + body.velocity * Time.deltaTime;
				if (p.y <= 0)
				{
					p.y = 0;
					body.velocity = Vector3.zero;
				}
				body.transform.position = p;
			}

			Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			var touching = new Dictionary<Tuple<int, int>, Collider[]>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
						&& !ignoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer))
						&& Overlap(a, b))
					{
						touching[Tuple.Create(a.GetInstanceID(), b.GetInstanceID())] = new[] { a, b };
					}
				}
			}
			Dictionary<Tuple<int, int>, Collider[]> before = contacts;
			contacts = touching;
			foreach (KeyValuePair<Tuple<int, int>, Collider[]> pair in touching)
			{
				if (!before.ContainsKey(pair.Key))
				{
					Send("OnTriggerEnter", pair.Value);
				}
			}
			foreach (KeyValuePair<Tuple<int, int>, Collider[]> pair in before.Where(p => !touching.ContainsKey(p.Key)))
			{
				Send("OnTriggerExit", pair.Value);
			}
		}

		static Tuple<int, int> LayerPair(int layer1, int layer2)
		{
			return Tuple.Create(Math.Min(layer1, layer2), Math.Max(layer1, layer2));
		}

		static void Send(string message, Collider[] pair)
		{
			for (int i = 0; i < 2; i++)
			{
				if (pair[i].gameObject)
				{
					pair[i].gameObject.SendMessage(message, pair[1 - i], SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 a0, a1, b0, b1;
			Ends(a, out a0, out a1);
			Ends(b, out b0, out b1);
			// Exact when one shape is a sphere, or when both capsules stand upright.
			float d = Math.Min(Math.Min(PointToSegment(a0, b0, b1), PointToSegment(a1, b0, b1)),
				Math.Min(PointToSegment(b0, a0, a1), PointToSegment(b1, a0, a1)));
			return d < a.radius + b.radius;
		}

		static void Ends(Collider c, out Vector3 from, out Vector3 to)
		{
			Vector3 middle = c.transform.position + c.transform.rotation * c.center;
			Vector3 half = c.transform.up * c.HalfLength;
			from = middle - half;
			to = middle + half;
		}

		static float PointToSegment(Vector3 p, Vector3 from, Vector3 to)
		{
			Vector3 segment = to - from;
			float t = segment.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(p - from, segment) / segment.sqrMagnitude) : 0;
			return (p - (from + segment * t)).magnitude;
		}
	}
}
