// Stand-in for Unity's player loop and its small services: Engine (the frame loop the host drives,
// not a Unity class), Time, Application, Debug and Resources. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// What the messages threw, as Unity's console would show them.
		public static readonly List<Exception> errors = new List<Exception>();

		// One frame: OnEnable for behaviours that became active, Start once before their first
		// Update, Update for every enabled behaviour on an active GameObject, then the destroys.
		public static void Step(float frameTime)
		{
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.asset && !gameObject.destroyed)
				{
					foreach (Component component in gameObject.components)
					{
						if (component is MonoBehaviour behaviour)
						{
							behaviours.Add(behaviour);
						}
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				bool active = behaviour.isActiveAndEnabled;
				if (active && !behaviour.wasActive)
				{
					Send(behaviour, "OnEnable");
				}
				behaviour.wasActive = active;
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && behaviour.isActiveAndEnabled)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.started && behaviour.isActiveAndEnabled)
				{
					Send(behaviour, "Update");
				}
			}
			DestroyPending();
		}

		// Ends the scene: every object goes, with the prefabs, time, input and the quit flag.
		public static void Reset()
		{
			foreach (GameObject gameObject in objects)
			{
				MarkDestroyed(gameObject);
			}
			objects.Clear();
			pendingDestroy.Clear();
			errors.Clear();
			Resources.prefabs.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Application.quitRequested = false;
			Input.Reset();
		}

		static void Send(MonoBehaviour behaviour, string message)
		{
			Type type = behaviour.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[(type, message)] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				Console.Error.WriteLine(e.InnerException);
			}
		}

		static void DestroyPending()
		{
			List<Object> destroying = new List<Object>(pendingDestroy);
			pendingDestroy.Clear();
			foreach (Object obj in destroying)
			{
				if (obj is GameObject gameObject)
				{
					if (gameObject.transform.parentTransform != null)
					{
						gameObject.transform.parentTransform.children.Remove(gameObject.transform);
					}
					MarkDestroyed(gameObject);
				}
				else if (obj is Component component)
				{
					component.gameObject.components.Remove(component);
					component.destroyed = true;
				}
			}
			objects.RemoveAll(gameObject => gameObject.destroyed);
		}

		static void MarkDestroyed(GameObject gameObject)
		{
			gameObject.destroyed = true;
			foreach (Component component in gameObject.components)
			{
				component.destroyed = true;
			}
			foreach (Transform child in gameObject.transform.children)
			{
				MarkDestroyed(child.gameObject);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }

		// Raised by Quit; the host ends when it sees it.
		public static bool quitRequested { get; internal set; }

		public static void Quit()
		{
			quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// The host's part: a prefab under a path. It leaves the scene and becomes an asset.
		public static void Register(string path, GameObject prefab)
		{
			MarkAsset(prefab);
			prefabs[path] = prefab;
		}

		static void MarkAsset(GameObject gameObject)
		{
			gameObject.asset = true;
			foreach (Transform child in gameObject.transform.children)
			{
				MarkAsset(child.gameObject);
			}
		}

		public static T Load<T>(string path) where T : Object
		{
			if (!prefabs.TryGetValue(path, out GameObject prefab))
			{
				return null;
			}
			return prefab as T ?? prefab.GetComponent<T>();
		}
	}
}
