// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Transform and RectTransform. Only what the game's scripts and
// the host call; the player loop that sends the messages is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>False for null and for an object destroyed at the end of an earlier frame.</summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static void Destroy(Object o)
		{
			if (o) Engine.destroyQueue.Add(o);
		}

		/// <summary>Clones a GameObject with its components and children, as a new root.</summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = original.Clone();
			Engine.Refresh(copy);
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				T found = go.GetComponent<T>();
				if (found != null) return found;
			}
			return null;
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		private bool active = true;
		internal readonly List<Component> components = new List<Component>();

		/// <summary>Every object gets a RectTransform, so UI and scene objects are built alike.</summary>
		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Refresh(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		private void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(components.Where(c => !c.destroyed).OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
		}

		/// <summary>The first active object of that name in the loaded scene.</summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		internal GameObject Clone()
		{
			// The copy keeps the original's name, while Unity's Instantiate gives the new root the
			// name with "(Clone)" added.
			GameObject copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component clone = c.Copy();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Clone().transform.SetParent(copy.transform, false);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started, live;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		internal virtual bool isEnabled { get { return true; } }

		/// <summary>Hooks for engine components (Animator, AudioSource) on becoming live or not.</summary>
		internal virtual void OnLive(bool live) { }

		internal Component Copy()
		{
			// MemberwiseClone is a shallow copy: a field that refers to another object of the
			// original hierarchy, or to a list, still refers to the same one in the clone. Unity's
			// Instantiate instead points references inside the copied hierarchy at their copies
			// and copies serialized lists.
			Component clone = (Component)MemberwiseClone();
			clone.awoken = clone.started = clone.live = false;
			return clone;
		}

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				Engine.Refresh(this);
			}
		}

		internal override bool isEnabled { get { return enabledValue; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			Engine.Resume(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class Transform : Component
	{
		private Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentValue; } }

		/// <summary>By default keeps the world position and rotation, as Unity does.</summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
			// Only position and rotation are kept here; Unity also changes localScale so that the
			// world scale stays, which this stub leaves as it was.
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			Engine.Refresh(gameObject);
		}

		/// <summary>
		/// A root always reports index 0 and SetSiblingIndex ignores it, unlike Unity, where roots
		/// keep an order among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parentValue == null) return;
			parentValue.children.Remove(this);
			parentValue.children.Insert(Math.Max(0, Math.Min(index, parentValue.children.Count)), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = localRotation * Vector3.Scale(localScale, point) + localPosition;
			return parentValue == null ? inParent : parentValue.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parentValue == null ? point : parentValue.InverseTransformPoint(point);
			Vector3 scaled = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(scaled.x / localScale.x, scaled.y / localScale.y, scaled.z / localScale.z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin;
		public Vector2 anchorMax;
		public Vector2 sizeDelta;
	}
}
