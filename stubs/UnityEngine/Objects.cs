// Stand-in for the UnityEngine engine, which is not rebuilt here: the objects, components and the
// messages that the engine sends them by name, doing their work simply. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}

	public class Object {
		public virtual string name { get; set; }

		public static void Destroy(GameObject target) {
			target.transform.parent = null;
			target.Forget();
		}

		/// <summary>
		/// A copy of the original with its children and components, named as the engine names it.
		/// </summary>
		public static GameObject Instantiate(GameObject original) {
			GameObject copy = original.Copy(original.name + "(Clone)", null);
			copy.SetActive(original.activeSelf);
			return copy;
		}

		/// <summary>
		/// The components of type T on objects active in the hierarchy.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		private List<Component> components = new List<Component>();
		private bool destroyed;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Becoming active in the hierarchy wakes it and its active children: Awake the first time,
		/// then OnEnable on each enabled behaviour.
		/// </summary>
		public void SetActive(bool value) {
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if(!wasActive && activeInHierarchy) Wake();
		}

		private void Wake() {
			foreach(Component component in components.ToArray()) Enable(component);
			foreach(Transform child in transform.children.ToArray()) {
				if(child.gameObject.activeSelf) child.gameObject.Wake();
			}
		}

		private static void Enable(Component component) {
			if(!component.awoken) {
				component.awoken = true;
				component.Call("Awake", null);
			}
			Behaviour behaviour = component as Behaviour;
			if(behaviour != null && behaviour.enabled) component.Call("OnEnable", null);
		}

		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

		private Component Attach(Component component) {
			component.gameObject = this;
			component.awoken = component.started = false;
			components.Add(component);
			if(activeInHierarchy) Enable(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		/// <summary>
		/// Calls the method on each component that has it, whatever its access.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach(Component component in components.ToArray()) {
				received |= component.Call(methodName, value);
			}
			if(!received && options == SendMessageOptions.RequireReceiver) {
				System.Console.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		internal void Forget() {
			destroyed = true;
			all.Remove(this);
			foreach(Transform child in transform.children) child.gameObject.Forget();
		}

		/// <summary>
		/// Built inactive and woken by the caller, so no copied component wakes before its children exist.
		/// </summary>
		internal GameObject Copy(string copyName, Transform parent) {
			GameObject copy = new GameObject(copyName) { tag = tag, activeSelf = false };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			foreach(Component component in components) {
				if(component != transform) copy.Attach(component.Clone());
			}
			foreach(Transform child in transform.children) {
				child.gameObject.Copy(child.name, copy.transform).activeSelf = child.gameObject.activeSelf;
			}
			return copy;
		}
	}

	public class Component : Object {
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public T[] GetComponents<T>() where T : Component => gameObject.GetComponents<T>();

		/// <summary>
		/// Its own components and those of its active children, and theirs.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponents<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

		/// <summary>
		/// A method of this component by name, whatever its access, as the engine finds its messages.
		/// </summary>
		internal MethodInfo Method(string methodName) => GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		internal Component Clone() => (Component)MemberwiseClone();

		/// <summary>
		/// Calls a message method by name, if this component has one; one that returns an
		/// IEnumerator runs as a coroutine, as the engine does.
		/// </summary>
		internal bool Call(string methodName, object value) {
			MethodInfo method = Method(methodName);
			if(method == null) return false;
			object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			if(result is IEnumerator) ((MonoBehaviour)this).StartCoroutine((IEnumerator)result);
			return true;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, null, routine);
		}

		public void StartCoroutine(string methodName) {
			Engine.StartCoroutine(this, methodName, (IEnumerator)Method(methodName).Invoke(this, null));
		}

		public void StopCoroutine(string methodName) {
			Engine.StopCoroutine(this, methodName);
		}

		public static void print(object message) {
			System.Console.WriteLine(message);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>
		/// A direct child by name, inactive ones too.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			Vector3 angles = rotation.eulerAngles;
			rotation = Quaternion.Euler(angles.x + xAngle, angles.y + yAngle, angles.z + zAngle);
		}

		public void Rotate(Vector3 eulerAngles) {
			Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}
	}
}
