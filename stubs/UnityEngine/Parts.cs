// Stand-in for Unity's engine (UnityEngine), which can't be had here: the camera, physics, rendering
// and light components that the scripts touch. Nothing is drawn and no physics is simulated.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float Width = 800, Height = 480;
		public float fieldOfView = 60;

		/// <summary>The enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		float Focal { get { return Height / 2 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		/// <summary>Pixels from the bottom left, and z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Focal / p.z;
			return new Vector3(Width / 2 + p.x * scale, Height / 2 + p.y * scale, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = new Vector3(position.x - Width / 2, position.y - Height / 2, Focal);
			return new Ray(transform.position, transform.rotation * p);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	/// <summary>Forces are kept, not simulated.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 force;

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			this.force += force;
		}
	}

	public class Renderer : Component
	{
		public bool isVisible { get { return gameObject.activeInHierarchy; } }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Material : Object
	{
	}

	public class Collision
	{
	}
}
