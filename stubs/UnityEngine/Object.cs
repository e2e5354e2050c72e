// Stand-in for the Unity engine's object model (Object, GameObject, components, transforms), with only
// the members that the game's scripts, the start and the tests call. It is not the engine: there is no
// renderer or physics, and every transform is a RectTransform with no rotation or scale in its parenting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object equals null and tests false, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;

		public override bool Equals(object o) => ReferenceEquals(this, o);

		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// With no delay, the object is removed at once. Unity instead destroys it after the
		/// current Update loop.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (t > 0) {
				Engine.Schedule(null, null, t, () => Destroy(obj));
			} else if (obj is GameObject go && go) {
				foreach (GameObject child in Engine.objects.Where(o => o.transform.parent == go.transform).ToList()) {
					Destroy(child);
				}
				Engine.objects.Remove(go);
				go.components.ForEach(c => c.destroyed = true);
				go.destroyed = true;
			} else if (obj is Component c && c) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).persistent = true;

		/// <summary>Copies the object of a prefab (or of a live object) and its components into the scene.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			Dictionary<Object, Object> map = new Dictionary<Object, Object> { [source] = copy, [source.transform] = copy.transform };
			// Only the object's own components are copied, not its children. Unity copies the
			// whole hierarchy.
			foreach (Component c in source.components.Where(c => !(c is Transform))) {
				Component clone = (Component)c.MemberwiseClone();
				map[c] = clone;
				copy.components.Add(clone);
			}
			// References inside the copied object point at the copy, as the engine does.
			foreach (Component c in copy.components) {
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) {
							f.SetValue(c, mapped);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.components.ForEach(Engine.Awake);
			return (T)map[original];
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool persistent;
		bool active = true;

		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<RectTransform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Unlike Unity, the stub calls no OnEnable or OnDisable here.
		/// </summary>
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>Calls the named method on every script of the object; a text argument is converted to the parameter's type.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToList()) {
				MethodInfo m = Engine.Method(c.GetType(), methodName);
				if (m == null) {
					continue;
				}
				received = true;
				ParameterInfo[] p = m.GetParameters();
				if (value is string s && p.Length == 1 && p[0].ParameterType != typeof(string)) {
					value = Convert.ChangeType(s, p[0].ParameterType, CultureInfo.InvariantCulture);
				}
				Engine.Invoke(m, c, p.Length == 0 ? null : new[] { value });
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// The stub matches only a whole name. Unity also accepts a path with '/'.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, () => Engine.Call(this, methodName));

		public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == (object)this && t.name == methodName);

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		public void StopAllCoroutines() => Engine.timers.RemoveAll(t => t.owner == (object)this && t.name == null);
	}

	public class Transform : Component
	{
		/// <summary>
		/// Setting parent here keeps localPosition, so the world position moves with the new
		/// parent. Unity's parent setter keeps the world position.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition { get => localPosition; set => localPosition = value; }

		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}
}
