// Stand-in for Unity's scene, components and frame loop: objects live in one running scene and the
// host plays frames by hand. Leaves out prefabs, hierarchy (parents and children), scale, layers,
// coroutines, FixedUpdate, destroying objects and the editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// The component's name is copied here once; in Unity a component's name is always its
			// GameObject's, so renaming the object renames it too.
			T component = new T { gameObject = this, name = name };
			// As Unity's serializer leaves a new component: public string fields are "", not null.
			foreach (FieldInfo field in typeof(T).GetFields())
				if (field.FieldType == typeof(string) && field.GetValue(component) == null)
					field.SetValue(component, "");
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored: Unity's AddComponent also adds the required component, which this
		/// stub never does.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class ExecuteInEditMode : Attribute { }

	/// <summary>The host's side of the engine (not Unity's): a fresh scene, and one frame at a time.</summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void NewScene()
		{
			objects.Clear();
			touching.Clear();
			Time.time = 0;
			Input.Clear();
			Shader.globals.Clear();
			Network.Disconnect();
		}

		/// <summary>Plays one frame of 1/60 s with these buttons held, axis values, touches and GUI buttons clicked.</summary>
		public static void PlayFrame(IEnumerable<string> buttons, IDictionary<string, float> axes, IList<Touch> touches, IEnumerable<string> clicks)
		{
			Time.time += Time.deltaTime;
			Input.Take(buttons, axes, touches, clicks);
			// Only Start, Update and OnGUI are sent, OnGUI once a frame; Unity also sends Awake,
			// OnEnable and LateUpdate, and calls OnGUI once per GUI event.
			foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && !b.started).ToList())
			{
				b.started = true;
				Send(b, "Start", null);
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && b.started).ToList())
				Send(b, "Update", null);
			Triggers();
			Network.Check();
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && b.started).ToList())
				Send(b, "OnGUI", null);
		}

		internal static IEnumerable<T> All<T>() { return objects.SelectMany(o => o.components).OfType<T>(); }
		static IEnumerable<MonoBehaviour> Behaviours() { return All<MonoBehaviour>(); }

		internal static void SendToAll(string message)
		{
			foreach (MonoBehaviour b in Behaviours().ToList())
				Send(b, message, null);
		}

		static void Send(MonoBehaviour b, string message, object argument)
		{
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
		}

		static void Triggers()
		{
			var now = new HashSet<(Collider, Collider)>();
			List<CharacterController> controllers = All<CharacterController>().ToList();
			foreach (Collider trigger in All<Collider>().Where(c => c.isTrigger).ToList())
				foreach (CharacterController controller in controllers)
				{
					if (!trigger.Overlaps(controller))
						continue;
					now.Add((trigger, controller));
					foreach (string message in touching.Contains((trigger, controller)) ? new[] { "OnTriggerStay" } : new[] { "OnTriggerEnter", "OnTriggerStay" })
					{
						foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
							Send(b, message, controller);
						foreach (MonoBehaviour b in controller.gameObject.components.OfType<MonoBehaviour>().ToList())
							Send(b, message, trigger);
					}
				}
			// Pairs that stop overlapping are dropped without a message; Unity sends them
			// OnTriggerExit.
			touching = now;
		}
	}
}
