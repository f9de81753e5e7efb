// Stand-in for Unity's physics (Rigidbody, colliders, SpringJoint, Physics.Raycast and
// Physics.Simulate): only the members the game, the example and the tests call, with Unity's
// meaning. Bodies get gravity, the spring's pull and their own velocities; the only contact is a
// body lifted out of another object's BoxCollider onto its top.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class PhysicMaterial : Object
	{
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		public PhysicMaterial material;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The point in the box's frame, from its centre.</summary>
		internal Vector3 ToBox(Vector3 worldPoint) => transform.InverseTransformPoint(worldPoint) - center;
	}

	public class SphereCollider : Collider { }

	public class SpringJoint : Component
	{
		public Rigidbody connectedBody;
		public float spring = 10f;
		public float damper = 0.2f;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Vector3 normal;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>Radians a second about the world axes.</summary>
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;

		public Quaternion rotation => transform.rotation;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);

		/// <summary>The body's mass stands for its inertia.</summary>
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(transform.TransformDirection(torque), mode);

		private Vector3 Change(Vector3 push, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return push * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return push * Time.fixedDeltaTime;
				case ForceMode.Impulse: return push / mass;
				default: return push;
			}
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity + Vector3.Cross(angularVelocity, worldPoint - transform.TransformPoint(centerOfMass));

		/// <summary>A kinematic body moved this way gets the velocity of the move.</summary>
		public void MovePosition(Vector3 position)
		{
			if (isKinematic)
			{
				velocity = (position - transform.position) / Time.fixedDeltaTime;
			}
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot) => transform.rotation = rot;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>The nearest BoxCollider of the masked layers that the ray enters within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0)
				{
					continue;
				}
				// In the box's frame the ray is o + d * t, with t still the world distance.
				Vector3 o = box.ToBox(origin), d = box.ToBox(origin + dir) - o;
				float near = 0f, far = maxDistance;
				int axis = -1;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float half = box.size[i] / 2f;
					if (Math.Abs(d[i]) < 1E-07f)
					{
						far = Math.Abs(o[i]) <= half ? far : -1f;
						continue;
					}
					float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
					if (Math.Min(t1, t2) > near)
					{
						near = Math.Min(t1, t2);
						axis = i;
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (axis < 0 || near > far || (hitInfo.collider != null && near >= hitInfo.distance))
				{
					continue;
				}
				Vector3 normal = Vector3.zero;
				if (axis == 0) normal.x = -Math.Sign(d.x);
				else if (axis == 1) normal.y = -Math.Sign(d.y);
				else normal.z = -Math.Sign(d.z);
				hitInfo = new RaycastHit { collider = box, distance = near, point = origin + dir * near, normal = box.transform.rotation * normal };
			}
			return hitInfo.collider != null;
		}

		/// <summary>Advances every non-kinematic body by step seconds.</summary>
		public static void Simulate(float step)
		{
			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.isKinematic)
				{
					continue;
				}
				if (body.useGravity)
				{
					body.velocity += gravity * step;
				}
				SpringJoint joint = body.GetComponent<SpringJoint>();
				if (joint != null && joint.connectedBody != null)
				{
					Rigidbody other = joint.connectedBody;
					Vector3 pull = joint.spring * (other.transform.position - body.transform.position) + joint.damper * (other.velocity - body.velocity);
					body.velocity += pull * (step / body.mass);
				}
				Transform t = body.transform;
				t.position += body.velocity * step;
				float turn = body.angularVelocity.magnitude * step;
				if (turn > 0f)
				{
					t.rotation = Quaternion.AngleAxis(turn * Mathf.Rad2Deg, body.angularVelocity) * t.rotation;
				}
				foreach (BoxCollider box in boxes)
				{
					Vector3 p = box.ToBox(t.position), half = box.size / 2f;
					if (box.gameObject != body.gameObject && Math.Abs(p.x) <= half.x && Math.Abs(p.z) <= half.z && Math.Abs(p.y) < half.y)
					{
						p.y = half.y;
						t.position = box.transform.TransformPoint(p + box.center);
						body.velocity.y = Math.Max(body.velocity.y, 0f);
					}
				}
			}
		}
	}
}
