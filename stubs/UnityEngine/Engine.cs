// Stand-in for the game engine's player loop: the life cycle of components (Awake, OnEnable,
// Start, FixedUpdate and the physics step, Update, coroutines, LateUpdate, destruction) and scene
// loading. Messages reach private and public methods alike; an exception in one is logged and the
// frame goes on, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds every live object and component and drives them: Frame advances scaled time, then runs
	/// Start for new components, FixedUpdate with the physics step, Update, due coroutines,
	/// LateUpdate and queued destroys, and finally any level load deferred during the frame; every
	/// message goes through Send, which finds methods by reflection and caches them per type.
	/// </summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static bool loading;
		internal static int frameCount;

		private static bool inFrame;
		private static float fixedTime;
		private static string pendingLevel;
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + "." + name + "/" + parameterCount;
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
				}
				methods[key] = found;
			}
			return found;
		}

		/// <summary>
		/// Calls the component's method of that name, with the value if it takes one.
		/// </summary>
		internal static void Send(Component component, string name, object value = null)
		{
			MethodInfo method = FindMethod(component.GetType(), name, 1);
			object[] arguments = method != null && (value != null || FindMethod(component.GetType(), name, 0) == null) ? new[] { value } : null;
			method = arguments != null ? method : FindMethod(component.GetType(), name, 0);
			// Without the method nothing happens, even for GameObject.SendMessage, while Unity by
			// default logs an error when no component of the object has the method.
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(component, arguments);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static IEnumerable<GameObject> Subtree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform)
			{
				foreach (GameObject go in Subtree(child.gameObject))
				{
					yield return go;
				}
			}
		}

		private static bool IsEnabled(Component component)
		{
			return !(component is Behaviour behaviour) || behaviour.enabled;
		}

		private static bool IsRunning(Component component)
		{
			return !component.destroyed && IsEnabled(component) && component.gameObject.activeInHierarchy;
		}

		private static void Wake(Component component)
		{
			if (!component.awoken && !component.destroyed)
			{
				component.awoken = true;
				Send(component, "Awake");
				if (IsEnabled(component))
				{
					Send(component, "OnEnable");
				}
			}
		}

		internal static void Activate(Component component)
		{
			if (!loading && component.gameObject.activeInHierarchy)
			{
				Wake(component);
			}
		}

		/// <summary>
		/// Awake and OnEnable for the components of the active objects in the hierarchy.
		/// </summary>
		internal static void Activate(GameObject root)
		{
			if (loading)
			{
				return;
			}
			foreach (GameObject go in Subtree(root).Where(o => o.activeInHierarchy).ToList())
			{
				foreach (Component component in go.components.ToList())
				{
					Wake(component);
				}
			}
		}

		/// <summary>
		/// Runs a change of activity or parent, then tells the components of each object whose
		/// activity in the hierarchy changed.
		/// </summary>
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			List<GameObject> before = Subtree(root).Where(o => o.activeInHierarchy).ToList();
			change();
			foreach (GameObject go in before.Where(o => !o.activeInHierarchy))
			{
				foreach (Component component in go.components.ToList())
				{
					if (component.awoken && IsEnabled(component))
					{
						Send(component, "OnDisable");
					}
					StopCoroutines(component, null);
				}
			}
			if (loading)
			{
				return;
			}
			foreach (GameObject go in Subtree(root).Where(o => o.activeInHierarchy && !before.Contains(o)).ToList())
			{
				foreach (Component component in go.components.ToList())
				{
					if (!component.awoken)
					{
						Wake(component);
					}
					else if (IsEnabled(component))
					{
						Send(component, "OnEnable");
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			if (behaviour.awoken && behaviour.gameObject.activeInHierarchy)
			{
				Send(behaviour, behaviour.enabled ? "OnEnable" : "OnDisable");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var coroutine = new Coroutine { routine = routine, owner = owner, name = name };
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		private static void Step(Coroutine coroutine)
		{
			coroutine.frame = frameCount;
			bool more = false;
			try
			{
				more = coroutine.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			if (!more)
			{
				coroutines.Remove(coroutine);
				return;
			}
			// Only WaitForSeconds is read: yielding null, a nested Coroutine or anything else
			// resumes on the next frame, whereas Unity waits for a yielded Coroutine to finish.
			var wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.resumeAt = wait != null ? Time.time + wait.seconds : 0f;
		}

		internal static void StopCoroutines(Component owner, string name)
		{
			coroutines.RemoveAll(c => c.owner == owner && (name == null || c.name == name));
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		/// <summary>
		/// OnDisable and OnDestroy for every component of the object and its children, then removes
		/// them. A component alone is removed from its object.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj == null || obj.destroyed)
			{
				return;
			}
			var single = obj as Component;
			// A Transform passed alone stands for its whole object here, so the object and its
			// children are destroyed; Unity refuses to destroy a Transform component and logs an
			// error instead.
			List<GameObject> gameObjects = single != null && !(single is Transform) ? new List<GameObject>() : Subtree(obj as GameObject ?? single.gameObject).ToList();
			List<Component> doomed = single != null && !(single is Transform) ? new List<Component> { single } : gameObjects.SelectMany(o => o.components).ToList();
			foreach (Component component in doomed.Where(c => c.awoken && IsRunning(c)))
			{
				Send(component, "OnDisable");
			}
			foreach (Component component in doomed.Where(c => c.awoken))
			{
				Send(component, "OnDestroy");
			}
			foreach (Component component in doomed)
			{
				component.destroyed = true;
				StopCoroutines(component, null);
				component.gameObject.components.Remove(component);
				components.Remove(component);
			}
			foreach (GameObject go in gameObjects)
			{
				go.destroyed = true;
				objects.Remove(go);
			}
			if (gameObjects.Count > 0)
			{
				gameObjects[0].transform.SetParentLocal(null);
			}
		}

		internal static void LoadLevel(string name)
		{
			if (!Host.Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			if (inFrame)
			{
				pendingLevel = name;
				return;
			}
			foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList())
			{
				DestroyNow(root);
			}
			loading = true;
			try
			{
				Host.Scenes[name]();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in objects.Where(o => o.activeInHierarchy).ToList())
			{
				foreach (Component component in go.components.ToList())
				{
					Wake(component);
				}
			}
		}

		private static void Broadcast(string message)
		{
			foreach (Component component in components.ToList())
			{
				if (component.started && IsRunning(component))
				{
					Send(component, message);
				}
			}
		}

		/// <summary>
		/// Start for the components that are running and have not started yet.
		/// </summary>
		internal static void StartPending()
		{
			foreach (Component component in components.ToList())
			{
				if (!component.started && component.awoken && IsRunning(component))
				{
					component.started = true;
					Send(component, "Start");
				}
			}
		}

		/// <summary>
		/// One frame: Start for new components, FixedUpdate and the physics step per fixed step of
		/// scaled time, Update, coroutines, LateUpdate, then queued destroys.
		/// </summary>
		internal static void Frame()
		{
			inFrame = true;
			frameCount++;
			Time.time += Time.deltaTime;
			StartPending();
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
			}
			Broadcast("Update");
			foreach (Coroutine coroutine in coroutines.ToList())
			{
				if (coroutines.Contains(coroutine) && coroutine.frame != frameCount && Time.time >= coroutine.resumeAt - 1e-5f)
				{
					Step(coroutine);
				}
			}
			Broadcast("LateUpdate");
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToList())
			{
				if (Time.time >= entry.Value - 1e-5f)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
			inFrame = false;
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		internal static void Quit()
		{
			foreach (Component component in components.ToList())
			{
				if (IsRunning(component))
				{
					Send(component, "OnApplicationQuit");
				}
			}
		}
	}
}
