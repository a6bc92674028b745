// Stand-in for the Unity engine (not Unity's code): the objects, components and behaviours that the game's
// scripts use, with only the members they call. Scenes and the frame loop are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceID;
		readonly int instanceID = ++lastInstanceID;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceID; }

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.ActiveObjects().SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.ActiveObjects().SelectMany(o => o.components).OfType<T>().ToArray();
		}

		/// <summary>Puts a copy of a prefab into the scene: its objects and components, their references to each
		/// other (fields and the delegates wired to them) pointing into the copy.</summary>
		public static Object Instantiate(Object original)
		{
			var copies = new Dictionary<object, object>();
			GameObject copy = Copy((GameObject)original, copies);
			foreach (Component component in copies.Values.OfType<Component>().Where(c => !(c is Transform))) {
				Remap(component, copies);
			}
			copy.name = original.name + "(Clone)";
			Engine.roots.Add(copy);
			Engine.Awaken(copy);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>Removes the object from the scene at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			Engine.destroyed.Add((GameObject)obj);
		}

		static GameObject Copy(GameObject original, Dictionary<object, object> copies)
		{
			GameObject copy = Engine.Prefab(original.name);
			copy.SetActive(original.activeSelf);
			copy.transform.position = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component component in original.components.Where(c => !(c is Transform))) {
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour) {
					behaviour.awoken = behaviour.started = false;
				}
				copy.components.Add(clone);
				copies[component] = clone;
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static object Remap(object target, Dictionary<object, object> copies)
		{
			for (Type type = target.GetType(); type != null && type != typeof(object); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					field.SetValue(target, Remapped(field.GetValue(target), copies));
				}
			}
			return target;
		}

		static object Remapped(object value, Dictionary<object, object> copies)
		{
			if (value != null && copies.TryGetValue(value, out object copy)) {
				return copy;
			}
			if (value is Delegate wired && wired.Target != null) {
				if (!copies.TryGetValue(wired.Target, out object target)) {
					if (wired.Target is Object) {
						return value;
					}
					// A lambda's captured variables live in an object of their own: it is copied with them.
					target = Remap(typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wired.Target, null), copies);
				}
				return Delegate.CreateDelegate(wired.GetType(), target, wired.Method);
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		/// <summary>Joins the current scene as a root object.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : Engine.roots.Contains(this)); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			Engine.Awaken(this);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.ActiveObjects().FirstOrDefault(o => o.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			if (coroutine.MoveNext()) {
				Engine.coroutines.Add(coroutine);
			}
			return coroutine;
		}

		/// <summary>Starts the coroutine that the named method (private ones too) returns.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Call(methodName));
		}

		/// <summary>Calls a message such as Awake or Update where the behaviour has it, as the engine does.</summary>
		internal object Call(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Transform parent { get; private set; }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (this.parent != null) {
				this.parent.children.Remove(this);
			} else {
				Engine.roots.Remove(gameObject);
			}
			this.parent = parent;
			parent.children.Add(this);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>A running coroutine: resumed after the frame's Updates once what it yielded is over (null: the
	/// next frame, a WaitForSeconds: its time, a WWW: its answer).</summary>
	public class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		int frame;
		float secondsLeft;
		WWW www;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool MoveNext()
		{
			if (!routine.MoveNext()) {
				return false;
			}
			frame = Engine.frameCount;
			secondsLeft = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
			www = routine.Current as WWW;
			return true;
		}

		/// <summary>False once the coroutine has ended or its object has gone.</summary>
		internal bool Step(float deltaTime)
		{
			if (!owner.gameObject.activeInHierarchy) {
				return false;
			}
			if (frame == Engine.frameCount || (www != null && !www.isDone) || (secondsLeft -= deltaTime) > 0) {
				return true;
			}
			return MoveNext();
		}
	}
}
