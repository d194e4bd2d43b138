// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, Instantiate/Destroy). The engine is not rebuilt: this is a plain
// stand-in that lets the game's scripts run. Scene bookkeeping and messages live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// Unity's rule: a destroyed object compares equal to null and converts to false.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !(o is null) && !o.destroyed;
		}

		public override string ToString() {
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original) {
			return Cloner.Clone(original, null, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Clone(original, position, rotation);
		}

		public static void Destroy(Object obj) {
			if (obj) {
				Engine.destroyQueue.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj) {
			GameObject go = obj as GameObject;
			if (go != null) {
				Engine.DestroyGameObject(go);
			} else if (obj is Component && obj) {
				Engine.DestroyComponent((Component)obj);
			} else if (obj) {
				obj.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) {
				go.keepOnLoad = true;
			}
		}

		// Active GameObjects only, newest first (the order Unity tends to give: children before
		// their parents, so re-enabling the list in order wakes a parent after its children).
		public static T[] FindObjectsOfType<T>() where T : Object {
			// Only GameObjects are gathered, and each is cast to T. Unity instead returns the
			// active loaded objects of type T, components included.
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					found.Add((T)(Object)go);
				}
			}
			found.Reverse();
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> componentList = new List<Component>();
		internal readonly bool isAsset;
		internal bool keepOnLoad;
		bool selfActive = true;
		Transform ownTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			isAsset = Engine.assetDepth > 0;
			Engine.AddObject(this);
			ownTransform = (Transform)AddComponent(typeof(Transform));
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy {
			get {
				if (isAsset || destroyed || !selfActive) {
					return false;
				}
				Transform p = ownTransform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (selfActive != value) {
				selfActive = value;
				Engine.Refresh(this);
			}
		}

		public void SetActiveRecursively(bool value) {
			SetActiveQuietly(this, value);
			Engine.Refresh(this);
		}

		static void SetActiveQuietly(GameObject go, bool value) {
			go.selfActive = value;
			foreach (Transform child in go.transform.children.ToArray()) {
				SetActiveQuietly(child.gameObject, value);
			}
		}

		public T GetComponent<T>() {
			foreach (Component c in componentList) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in componentList) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			componentList.Add(c);
			Engine.AddComponent(c);
			return c;
		}

		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// Active (in hierarchy) scene objects only, as in Unity.
		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that was never defined simply matches nothing in this stub, unlike Unity,
			// which throws when the tag is not defined.
			foreach (GameObject go in Engine.objects) {
				if (go.tag == tag && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) {
			return FindGameObjectWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// A tag that was never defined gives an empty array here, unlike Unity, which throws
			// when the tag is not defined.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.objects) {
				if (go.tag == tag && go.activeInHierarchy) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public Collider2D collider2D { get { return owner.collider2D; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
	}

	public class Behaviour : Component {
		[SerializeField] bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled != value) {
					isEnabled = value;
					if (this is MonoBehaviour) {
						Engine.Sync((MonoBehaviour)this);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool live;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public void StopAllCoroutines() {
			Coroutine.StopAll(this);
		}
	}

	// Position, rotation and scale are kept local; world values go through the parent chain.
	public sealed class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.Refresh(gameObject);
		}

		static float Div(float a, float b) {
			return b == 0 ? 0 : a / b;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get {
				if (parentTransform == null) {
					return localPosition;
				}
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set {
				if (parentTransform == null) {
					localPosition = value;
				} else {
					Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
					Vector3 s = parentTransform.lossyScale;
					localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
				}
			}
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	// Instantiate: copies a hierarchy with its components and serialized field values; references
	// into the copied hierarchy are pointed at the copy. Awake/OnEnable run once the copy exists.
	static class Cloner {
		public static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null) {
				Debug.LogError("Instantiate: the object to copy is null or not a GameObject/Component.");
				return null;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			Engine.deferDepth++;
			GameObject copy;
			try {
				copy = CopyObject(source, null, map, pairs);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) {
					copy.transform.localPosition = position.Value;
					copy.transform.localRotation = rotation;
				}
				foreach (Component from in pairs) {
					CopyFields(from, map[from], from.GetType(), map);
				}
			} finally {
				Engine.deferDepth--;
			}
			Engine.FlushDeferred();
			return map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> pairs) {
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf) {
				copy.SetActive(false);
			}
			Transform t = copy.transform;
			t.SetParent(parent, false);
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			map[source.transform] = t;
			foreach (Component c in source.componentList) {
				if (!(c is Transform)) {
					Component cc = copy.AddComponent(c.GetType());
					map[c] = cc;
					pairs.Add(c);
				}
			}
			foreach (Transform child in source.transform.children) {
				CopyObject(child.gameObject, t, map, pairs);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map) {
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) {
						continue;
					}
					if (Serializable(f.FieldType)) {
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
		}

		static bool Serializable(Type t) {
			if (t.IsArray) {
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				return Serializable(t.GetGenericArguments()[0]);
			}
			// Any value type passes this test, so a struct without [Serializable] is copied onto
			// the clone. Unity's serializer would leave such a field at its default in the copy.
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			// A null field stays null on the copy. Unity's serializer instead gives a null field
			// of a [Serializable] class a new default instance when it instantiates.
			if (value == null || value is string || value.GetType().IsValueType) {
				return value;
			}
			Object o = value as Object;
			if (!(o is null)) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null) {
				Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					a.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return a;
			}
			object copy = Activator.CreateInstance(value.GetType(), true);
			IList list = value as IList;
			if (list != null) {
				foreach (object item in list) {
					((IList)copy).Add(CopyValue(item, map));
				}
			} else {
				CopyFields(value, copy, value.GetType(), map);
			}
			return copy;
		}
	}
}
