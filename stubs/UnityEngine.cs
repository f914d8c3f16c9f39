// Stand-in for the Unity engine, which is not rebuilt here: only what the scripts, the example and the
// tests call. Host plays the engine's frame loop; what a player would see or hear is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {

		public string name;

		public static Object FindObjectOfType(Type type)
		{
			// Searches inactive objects too, unlike Unity's FindObjectOfType, which returns only
			// active ones.
			return GameObject.all.SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object {

		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		List<GameObject> children = new List<GameObject>();
		bool active = true;

		public GameObject(string name, GameObject parent = null)
		{
			this.name = name;
			all.Add(this);
			if(parent != null)
				parent.children.Add(this);
		}

		public void SetActive(bool value)
		{
			active = value;
			// Turning an object off neither disables its components nor stops their Update here,
			// unlike Unity.
			for(int i = 0; active && i < components.Count; i++)
				components[i].Wake();
		}

		Component Get(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		Component Add(Type type)
		{
			foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if(Get(required.type) == null)
					Add(required.type);
			}
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if(active)
				component.Wake();
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Add(typeof(T));
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)Get(typeof(T));
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return components.OfType<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
		}

		/// <summary>
		/// A name that no component has is ignored silently here; Unity's SendMessage logs an error
		/// by default.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach(var component in components.ToArray())
				component.Call(methodName);
		}
	}

	public class Component : Object {

		public GameObject gameObject;
		internal bool awake, started;

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal object Call(string methodName, object[] args = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : method.Invoke(this, args);
		}

		internal void Wake()
		{
			if(!awake)
			{
				awake = true;
				Call("Awake");
			}
		}
	}

	public class MonoBehaviour : Component {

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var coroutine = new Coroutine { owner = this, name = methodName };
			coroutine.routine = (IEnumerator)Call(methodName, value == null ? null : new[] { value });
			Host.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			foreach(var coroutine in Host.coroutines)
			{
				if(coroutine.owner == this && coroutine.name == methodName)
					coroutine.done = true;
			}
		}
	}

	public class Coroutine {

		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal bool done;
		int frame;

		internal bool Due()
		{
			object wait = routine.Current;
			if(done || frame == Host.frame)
				return false;
			if(wait is WaitForSeconds)
				return Time.time >= ((WaitForSeconds)wait).end;
			return !(wait is Coroutine) || ((Coroutine)wait).done;
		}

		internal void Step()
		{
			frame = Host.frame;
			done = !routine.MoveNext();
		}
	}

	public class WaitForSeconds {

		internal float end;

		/// <summary>
		/// Counted from construction here; Unity counts a WaitForSeconds from when it is yielded.
		/// </summary>
		public WaitForSeconds(float seconds)
		{
			end = Time.time + seconds;
		}
	}

	public static class Host {

		internal static int frame;
		internal static List<Coroutine> coroutines = new List<Coroutine>();

		// Frames of 1/16 s: each starts new components, updates all, then resumes the coroutines due.
		public static void Run(float seconds)
		{
			for(float end = Time.time + seconds; Time.time < end; )
			{
				frame++;
				Time.time += 0.0625f;
				var live = GameObject.all.SelectMany(g => g.components).Where(c => c.awake).ToArray();
				foreach(var component in live.Where(c => !c.started))
				{
					component.started = true;
					component.Call("Start");
				}
				foreach(var component in live)
					component.Call("Update");
				foreach(var coroutine in coroutines.ToArray())
				{
					if(coroutine.Due())
						coroutine.Step();
				}
				coroutines.RemoveAll(c => c.done);
			}
		}

		public static void Unload()
		{
			GameObject.all.Clear();
			coroutines.Clear();
		}
	}

	public static class Time {

		public static float time { get; internal set; }
	}

	public static class Mathf {

		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Math.Clamp(t, 0f, 1f);
		}
	}

	public static class Random {

		static System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}

	public static class Debug {

		public static void Log(object message)
		{
			Console.WriteLine(Time.time.ToString("F2") + " " + message);
		}

		public static void LogError(object message)
		{
			Log("error: " + message);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {

		internal Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AnimationClip : Object {

		public float length;
	}

	public class AnimationState {

		public AnimationClip clip;
		public WrapMode wrapMode;
	}

	public class Animation : Component {

		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get { return states.GetValueOrDefault(name); }
		}

		public void AddClip(AnimationClip clip)
		{
			states[clip.name] = new AnimationState { clip = clip };
		}

		/// <summary>
		/// Stop does nothing and CrossFade only prints here; Unity stops clips and fades one in.
		/// </summary>
		public void Stop()
		{
		}

		public void CrossFade(string name, float fadeLength)
		{
			Debug.Log(gameObject.name + ": clip " + name);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {

		public AudioClip clip;
		/// <summary>
		/// playOnAwake is never acted on here; Unity plays the clip on Awake when it is true.
		/// </summary>
		public bool loop, playOnAwake = true, mute;
		public float volume = 1, pan, panLevel;
		public AudioRolloffMode rolloffMode;
		/// <summary>
		/// Stays true until Stop here; in Unity it turns false when the clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Debug.Log(gameObject.name + ": sound " + clip.name + (mute ? " (muted)" : ""));
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class ParticleSystem : Component {

		public float duration = 1;
		float end;

		public bool isPlaying
		{
			get { return Time.time < end; }
		}

		public void Play()
		{
			end = Time.time + duration;
			Debug.Log(gameObject.name + ": particles");
		}
	}

	public class TextAsset : Object {

		public string text;
	}

	public static class Resources {

		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
		}
	}
}
