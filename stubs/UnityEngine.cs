// Stand-in for the Unity engine, which can't be had here: only the members that the level's
// scripts call, and Engine, the frame loop in place of Unity's player loop. No physics,
// rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only Escape exists here, unlike Unity's full key list.
	/// </summary>
	public enum KeyCode { Escape }

	public static class Engine 
	{
		public static List<GameObject> objects = new List<GameObject> ();
		static List<MonoBehaviour> scripts = new List<MonoBehaviour> ();
		static List<(float time, Action then)> waits = new List<(float, Action)> ();

		/// <summary>
		/// Awake runs as soon as the component is added, even on an inactive object. Unity waits
		/// until the object becomes active.
		/// </summary>
		internal static void Add (MonoBehaviour script) 
		{
			scripts.Add (script);
			Call (script, "Awake");
		}
		internal static void Call (MonoBehaviour script, string method) 
		{
			script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (script, null);
		}
		internal static void Wait (float seconds, Action then) 
		{
			waits.Add ((Time.time + seconds, then));
		}
		// One frame: Start before a script's first Update, Update for each enabled script on an
		// active object, then the coroutines and invokes whose scaled time has come.
		public static void Frame (float length) 
		{
			Time.deltaTime = length * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var script in scripts.ToArray ()) 
			{
				if (!script.enabled || !script.gameObject.activeInHierarchy)
					continue;
				if (!script.started) 
				{
					script.started = true;
					Call (script, "Start");
				}
				Call (script, "Update");
			}
			foreach (var wait in waits.ToArray ()) 
			{
				if (wait.time <= Time.time) 
				{
					waits.Remove (wait);
					wait.then ();
				}
			}
		}
		public static void Clear () 
		{
			objects.Clear ();
			scripts.Clear ();
			waits.Clear ();
		}
	}

	public class MissingReferenceException : Exception {}

	public class Object 
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object target) { return target != null && !target.destroyed; }

		/// <summary>
		/// This copies no components or children, unlike Unity, which clones the whole object.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) 
		{
			var clone = new GameObject (original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}
		// The object leaves the scene; its components still answer, but the object itself doesn't.
		public static void Destroy (GameObject target) 
		{
			target.destroyed = true;
			Engine.objects.Remove (target);
		}
	}

	public class GameObject : Object 
	{
		bool active = true;
		List<Component> components = new List<Component> ();
		public Transform transform { get; }
		public GameObject gameObject { get { return destroyed ? throw new MissingReferenceException () : this; } }

		public GameObject (string name) 
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}
		public bool activeInHierarchy 
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive (bool value) { active = value; }
		public T GetComponent<T> () where T : Component 
		{
			return (T)components.Find (c => c is T);
		}
		public T AddComponent<T> () where T : Component, new() 
		{
			var component = new T { gameObject = this };
			components.Add (component);
			if (component is MonoBehaviour script)
				Engine.Add (script);
			return component;
		}
		public static GameObject Find (string name) 
		{
			return Engine.objects.Find (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object 
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component 
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour 
	{
		internal bool started;

		public static void print (object message) { Console.WriteLine (message); }
		public void StartCoroutine (IEnumerator routine) 
		{
			// Only WaitForSeconds may be yielded. A yielded null throws here, where Unity waits
			// one frame.
			if (routine.MoveNext ())
				Engine.Wait (((WaitForSeconds)routine.Current).seconds, () => StartCoroutine (routine));
		}
		public void Invoke (string methodName, float time) 
		{
			Engine.Wait (time, () => Engine.Call (this, methodName));
		}
	}

	public class Transform : Component 
	{
		public Vector3 position;
		public Quaternion rotation;
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();

		public Vector3 forward { get { return rotation.forward; } }
		public Transform parent 
		{
			get { return parentTransform; }
			// Setting null throws, and the old parent keeps the child in its list. Unity allows
			// null and detaches the child.
			set { parentTransform = value; value.children.Add (this); }
		}
		public Transform GetChild (int index) 
		{
			return children[index];
		}
		public void LookAt (Vector3 target) 
		{
			rotation.forward = (target - position) * (1 / Vector3.Distance (target, position));
		}
	}

	public struct Vector3 
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static float Distance (Vector3 a, Vector3 b) 
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	// Holds only the facing direction.
	public struct Quaternion { public Vector3 forward; }

	public static class Time { public static float time, deltaTime, timeScale = 1; }

	public class WaitForSeconds 
	{
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Debug 
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	// In memory, for one run.
	public static class PlayerPrefs 
	{
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) 
		{
			int value;
			ints.TryGetValue (key, out value);
			return value;
		}
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static void DeleteAll () { ints.Clear (); }
	}

	public static class Application 
	{
		public static int loadedLevel;

		// A load ends the current scene; the host then builds the new one.
		public static void LoadLevel (int index) 
		{
			// The scene is cleared at once. Unity completes the load after the current frame.
			Engine.Clear ();
			loadedLevel = index;
		}
	}

	public static class AudioListener { public static float volume = 1; }

	public class AudioSource : Behaviour {}
	public class Animator : Behaviour {}
	public class Rigidbody : Component { public float drag; }
	public class Animation : Behaviour 
	{
		public string clip;
		public void CrossFade (string animation) { clip = animation; }
	}
}
