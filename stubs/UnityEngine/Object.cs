// Stand-in for Unity's engine (UnityEngine), which can't be had here: objects, components,
// behaviours and transforms, with only the members that the game's scripts and the example host use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Objects, components and transforms kept in one engine-wide list. Instantiate here always
	/// activates the copy, unlike Unity, where an inactive original gives an inactive clone.
	/// Destroy takes only GameObjects, where Unity also destroys single components.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>An active copy of a GameObject, its components and children, placed there.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy(null);
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			Engine.doomed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, gone;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		/// <summary>
		/// Calls the named method, public or private, on each behaviour of the object; a method with
		/// no parameters is called without the value.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = behaviour.GetType().GetMethod(methodName, MonoBehaviour.Any);
				if (method == null)
				{
					continue;
				}
				received = true;
				object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			if (!received)
			{
				Engine.Say("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.tag = tag;
			copy.active = active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component component in components.Where(c => c != transform))
			{
				copy.components.Add(component.CopyTo(copy));
			}
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			// Fields are copied as they are, so a copied script still points at the original's
			// parts; Unity's Instantiate points references within the copied hierarchy at their
			// copies.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal bool awoken, started;
		List<Routine> routines = new List<Routine>();

		internal bool Live { get { return enabled && gameObject.activeInHierarchy; } }

		internal void Call(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, Any, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				// A Start that returns IEnumerator is only invoked here, so its body never runs;
				// Unity runs such a Start as a coroutine.
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		/// <summary>Runs the coroutine at once up to its first yield.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Routine started = new Routine { steps = routine };
			if (started.Step())
			{
				routines.Add(started);
			}
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Any).Invoke(this, null));
		}

		/// <summary>Resumes the coroutines whose wait is over; an inactive or destroyed object loses them.</summary>
		internal void Resume()
		{
			if (!gameObject.activeInHierarchy)
			{
				routines.Clear();
				return;
			}
			foreach (Routine routine in routines.ToList())
			{
				if (Time.clock >= routine.at && !routine.Step())
				{
					routines.Remove(routine);
				}
			}
		}

		internal override Component CopyTo(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
			copy.awoken = copy.started = false;
			copy.routines = new List<Routine>();
			return copy;
		}

		class Routine
		{
			internal IEnumerator steps;
			internal double at;

			internal bool Step()
			{
				if (!steps.MoveNext())
				{
					return false;
				}
				WaitForSeconds wait = steps.Current as WaitForSeconds;
				// A null yield sets the wait to the current time, so a coroutine started in Start
				// or Update resumes again in that same frame, where Unity waits for the next
				// frame.
				at = Time.clock + (wait == null ? 0 : wait.seconds);
				return true;
			}
		}
	}

	/// <summary>Position and rotation, kept relative to the parent (no scale).</summary>
	public class Transform : Component
	{
		Transform owner;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return owner; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (owner != null)
				{
					owner.children.Remove(this);
				}
				owner = value;
				if (owner != null)
				{
					owner.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return owner == null ? localPosition : owner.position + owner.rotation * localPosition; }
			set { localPosition = owner == null ? value : Quaternion.Inverse(owner.rotation) * (value - owner.position); }
		}

		public Quaternion rotation
		{
			get { return owner == null ? localRotation : owner.rotation * localRotation; }
			set { localRotation = owner == null ? value : Quaternion.Inverse(owner.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Moves by v in the object's own axes.</summary>
		public void Translate(Vector3 v)
		{
			position += rotation * v;
		}

		/// <summary>Turns about the object's own axis.</summary>
		public void Rotate(Vector3 axis, float degrees)
		{
			localRotation = localRotation * Quaternion.AngleAxis(degrees, axis);
		}

		/// <summary>Turns about a world axis through point.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float degrees)
		{
			Quaternion turn = Quaternion.AngleAxis(degrees, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		/// <summary>The old form: a world axis through the object's position, angle in radians.</summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			RotateAround(position, axis, angle * Mathf.Rad2Deg);
		}

		/// <summary>Turns about the object's own axis, angle in radians.</summary>
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			Rotate(axis, angle * Mathf.Rad2Deg);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			LookAt(target.position, worldUp);
		}
	}
}
