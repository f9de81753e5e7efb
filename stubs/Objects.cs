// Stand-in for Unity's scene objects (Object, GameObject, Component, MonoBehaviour, Transform),
// Resources and the script attributes: only the members the game, the example and the tests call,
// with Unity's meaning. The scene is the list of live GameObjects; an asset handed to Resources
// leaves it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		private string m_name;
		internal bool m_destroyed;

		public virtual string name { get => m_name; set => m_name = value; }

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Only a GameObject can be cloned here, and any other Object fails the cast, whereas Unity
		/// also clones a Component by copying its GameObject and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) => ((GameObject)original).Clone();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		/// <summary>
		/// Only components are searched, so asking for GameObject gives an empty array, unlike
		/// Unity, which returns the active GameObjects; there is no active flag here, so every
		/// object in the scene list counts.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object => GameObject.s_scene.SelectMany(go => go.m_components).OfType<T>().ToArray();

		/// <summary>Unity waits for the end of the frame; here it is at once.</summary>
		public static void Destroy(Object obj) => DestroyImmediate(obj);

		/// <summary>Destroys a GameObject and all under it, calling OnDestroy on their scripts.</summary>
		public static void DestroyImmediate(Object obj)
		{
			GameObject go = obj as GameObject;
			// A Component passed here is left in place, whereas Unity removes it from its
			// GameObject.
			if (go == null)
			{
				return;
			}
			for (int i = go.transform.childCount - 1; i >= 0; i--)
			{
				DestroyImmediate(go.transform.GetChild(i).gameObject);
			}
			go.SendMessage("OnDestroy");
			go.transform.parent = null;
			go.LeaveScene();
			go.m_destroyed = true;
			go.m_components.ForEach(c => c.m_destroyed = true);
		}
	}
#pragma warning restore 660, 661

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_scene = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();

		public int layer;
		public bool isStatic;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			s_scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() => Attach(new T());

		private T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			m_components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class => m_components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : class
		{
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.childCount; i++)
			{
				found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		/// <summary>Calls the named method, private or public, on each script of this object that has one.</summary>
		public void SendMessage(string methodName)
		{
			const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			// A script with no such method is skipped without a word, while Unity by default logs
			// an error when nothing on the object receives the message.
			foreach (Component c in m_components.ToArray())
			{
				for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
				{
					MethodInfo method = type.GetMethod(methodName, FLAGS, null, Type.EmptyTypes, null);
					if (method != null)
					{
						method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
						break;
					}
				}
			}
		}

		internal void LeaveScene()
		{
			s_scene.Remove(this);
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.LeaveScene();
			}
		}

		/// <summary>Copies this object with its children and components; references inside it point at the copy.</summary>
		internal GameObject Clone()
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(this, null, copies);
			copy.name = name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				// Every instance field is copied, private ones included, while Unity copies only
				// the fields it serializes, such as public ones and those marked SerializeField.
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, copies);
				}
			}
			return copy;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name) { layer = source.layer, isStatic = source.isStatic };
			Transform from = source.transform, to = copy.transform;
			to.parent = parent;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			copies[source] = copy;
			copies[from] = to;
			foreach (Component c in source.m_components.Where(c => !(c is Transform)))
			{
				copies[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
			}
			for (int i = 0; i < from.childCount; i++)
			{
				CloneTree(from.GetChild(i).gameObject, to, copies);
			}
			return copy;
		}

		private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> copies)
		{
			for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(source);
					if (value is Object[] array)
					{
						Object[] mapped = (Object[])array.Clone();
						for (int i = 0; i < mapped.Length; i++)
						{
							mapped[i] = Map(array[i], copies);
						}
						value = mapped;
					}
					else if (value is Object reference)
					{
						value = Map(reference, copies);
					}
					field.SetValue(copy, value);
				}
			}
		}

		private static Object Map(Object reference, Dictionary<Object, Object> copies) =>
			(object)reference != null && copies.TryGetValue(reference, out Object copy) ? copy : reference;
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
	}

	public class MonoBehaviour : Component { }

	public sealed class Transform : Component
	{
		private Transform m_parent;
		private readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => m_parent;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				m_parent?.m_children.Remove(this);
				m_parent = value;
				value?.m_children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount => m_children.Count;
		public Transform GetChild(int index) => m_children[index];
		public Transform FindChild(string name) => m_children.Find(child => child.name == name);

		public Vector3 position
		{
			get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
			set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
			set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		/// <summary>Setting it turns the object to face that way, its up kept toward the world's.</summary>
		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set
			{
				Vector3 f = value.normalized;
				rotation = Quaternion.Euler((float)-Math.Asin(f.y) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0f);
			}
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
			return m_parent == null ? inParent : m_parent.TransformPoint(inParent);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = m_parent == null ? point : m_parent.InverseTransformPoint(point);
			Vector3 p = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		/// <summary>Turns by the given degrees about the object's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		/// <summary>The host hands an asset in under a path; a GameObject handed in leaves the scene, as a prefab.</summary>
		public static void Register(string path, Object asset)
		{
			// Register has no counterpart in Unity; Load of a path that was never registered gives
			// null, as Unity's Load does for a missing asset.
			s_assets[path] = asset;
			(asset as GameObject)?.LeaveScene();
		}

		public static Object Load(string path) => s_assets.TryGetValue(path, out Object asset) ? asset : null;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}
}
