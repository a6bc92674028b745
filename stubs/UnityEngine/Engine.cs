// Stand-in for the Unity engine's player loop and scene loading (not Unity's code). The host adds the scenes in
// build order and drives the frames in real time; tests step them with a given time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		static bool building;
		internal static int frameCount;
		internal static int levelToLoad = -1;

		/// <summary>Set by Application.Quit: the loop ends.</summary>
		public static bool quit { get; internal set; }
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get { return scenes[loadedLevel].Key; } }

		/// <summary>Adds a scene in build order: what builds its objects, wiring their fields.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>An object kept outside the scene, to be instantiated.</summary>
		public static GameObject Prefab(string name)
		{
			var prefab = new GameObject(name);
			roots.Remove(prefab);
			return prefab;
		}

		internal static int SceneIndex(string name)
		{
			return scenes.FindIndex(scene => scene.Key == name);
		}

		/// <summary>Every object of the scene goes, the new scene is built, and Awake runs on its active
		/// behaviours; their Start comes before the next frame's Updates.</summary>
		public static void LoadScene(int index)
		{
			roots.Clear();
			coroutines.Clear();
			destroyed.Clear();
			levelToLoad = -1;
			loadedLevel = index;
			building = true;
			scenes[index].Value();
			building = false;
			foreach (GameObject root in roots.ToList()) {
				Awaken(root);
			}
		}

		/// <summary>One frame: Start where it is due, every Update, the coroutines, then the end of the frame
		/// (destroyed objects go, a level asked for loads).</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			frameCount++;
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
				if (behaviour.gameObject.activeInHierarchy) {
					behaviour.Call("Update");
				}
			}
			foreach (Coroutine coroutine in coroutines.ToList()) {
				if (!coroutine.Step(deltaTime)) {
					coroutines.Remove(coroutine);
				}
			}
			foreach (GameObject obj in destroyed) {
				if (obj.transform.parent != null) {
					obj.transform.parent.children.Remove(obj.transform);
				} else {
					roots.Remove(obj);
				}
			}
			destroyed.Clear();
			if (levelToLoad >= 0) {
				LoadScene(levelToLoad);
			}
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool pauseStatus)
		{
			foreach (MonoBehaviour behaviour in Behaviours()) {
				behaviour.Call("OnApplicationPause", pauseStatus);
			}
		}

		/// <summary>Awake, once, on each behaviour of an object that is active in the scene, and its children.</summary>
		internal static void Awaken(GameObject obj)
		{
			if (building || !obj.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
				behaviour.awoken = true;
				behaviour.Call("Awake");
			}
			foreach (Transform child in obj.transform.children.ToList()) {
				Awaken(child.gameObject);
			}
		}

		internal static List<GameObject> ActiveObjects()
		{
			var objects = new List<GameObject>();
			foreach (GameObject root in roots.ToList()) {
				AddActive(root, objects);
			}
			return objects;
		}

		static void AddActive(GameObject obj, List<GameObject> objects)
		{
			if (obj.activeSelf) {
				objects.Add(obj);
				foreach (Transform child in obj.transform.children) {
					AddActive(child.gameObject, objects);
				}
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			return ActiveObjects().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}
	}
}
