// Stand-in for the Unity engine's object life cycle (internal): Awake/OnEnable/OnDisable/OnDestroy
// calls, SendMessage dispatch, placeholder filling of missing scene content, Instantiate and scene
// loading. Hosts drive it through PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> methods = new Dictionary<Tuple<Type, string, bool>, MethodInfo>();
		static readonly Dictionary<string, Type> behaviourTypes = new Dictionary<string, Type>();
		static int building;

		internal static GameObject GameObjectOf(Object o)
		{
			Component c = o as Component;
			return (object)c != null ? c.gameObject : o as GameObject;
		}

		// Finds the most derived method of that name (0 or 1 parameter), preferring the given arity.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			Tuple<Type, string, bool> key = Tuple.Create(type, name, withArg);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo other = null;
				foreach (MethodInfo m in t.GetMethods(All))
				{
					if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
					if ((m.GetParameters().Length == 1) == withArg) { found = m; break; }
					if (other == null) other = m;
				}
				if (found == null) found = other;
			}
			methods[key] = found;
			return found;
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum && value is string) return Enum.Parse(type, (string)value, true);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			return value;
		}

		// Calls the method on one behaviour; an IEnumerator result runs as a coroutine.
		internal static void Invoke(MonoBehaviour mb, MethodInfo m, bool hasArg, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { hasArg ? Convert(value, ps[0].ParameterType) : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			object result = Call(m, mb, args);
			if (result is IEnumerator && mb.gameObject.activeInHierarchy) PlayerLoop.Start(mb, (IEnumerator)result, null);
		}

		internal static void Send(GameObject go, string name, bool hasArg, object value)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
				if (m != null) Invoke(mb, m, hasArg, value);
			}
		}

		// A lifecycle message; exceptions are logged so one faulty behaviour does not stop the rest.
		internal static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, false);
			if (m == null || m.GetParameters().Length != 0) return;
			try { Invoke(mb, m, false, null); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// Brings Awake/OnEnable/OnDisable of the object and its children in line with their state.
		internal static void Refresh(GameObject go)
		{
			if (building > 0 || go.isAsset) return;
			bool live = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) continue;
				if (live && !mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
				bool on = live && mb.isEnabled && mb.awoken && !mb.destroyed && go.activeInHierarchy;
				if (on && !mb.onEnabledCalled) { mb.onEnabledCalled = true; Message(mb, "OnEnable"); }
				else if (!on && mb.onEnabledCalled)
				{
					mb.onEnabledCalled = false;
					Message(mb, "OnDisable");
					if (!go.activeInHierarchy) PlayerLoop.StopCoroutines(mb, r => true);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static Component AddComponent(GameObject go, Type type, List<Type> path)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour)
			{
				building++;
				try { Fill((MonoBehaviour)c, path ?? new List<Type> { type }); }
				finally { building--; }
				Refresh(go);
			}
			return c;
		}

		// Engine parts a real scene always has (renderer, collider, audio source, the sprite of an
		// icon object) are added on demand.
		internal static Component BuiltIn(GameObject go, Type type)
		{
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			if (type != typeof(Renderer) && type != typeof(BoxCollider) && type != typeof(AudioSource) && type != typeof(tk2dSprite)) return null;
			return go.AddComponent(type);
		}

		static bool IsPlaceholderType(Type t)
		{
			return t == typeof(GameObject) || t == typeof(AudioClip) || t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(Material)
				|| (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));
		}

		static object Placeholder(Type t, string name, GameObject owner, List<Type> path)
		{
			if (t == typeof(AudioClip) || t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(Material))
			{
				Object asset = t == typeof(Texture) ? new Texture2D(64, 64) : (Object)Activator.CreateInstance(t);
				asset.name = name;
				return asset;
			}
			if (path.Contains(t)) return null;
			GameObject child = new GameObject(name, owner.isAsset);
			child.transform.parent = owner.transform;
			if (t == typeof(GameObject)) return child;
			if (t == typeof(Transform)) return child.transform;
			return AddComponent(child, t, new List<Type>(path) { t });
		}

		// Null public or [SerializeField] fields of Unity object types get blank placeholders; so do the
		// null entries of such an array field that already has a length.
		static void Fill(MonoBehaviour mb, List<Type> path)
		{
			// Unity leaves an unassigned reference field null and loads a null array or list field
			// as empty; here such fields get blank objects instead, with four entries for a new
			// array or list.
			for (Type t = mb.GetType(); t.Assembly != typeof(Scene).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(All))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					Type ft = f.FieldType;
					Array a = f.GetValue(mb) as Array;
					if (f.GetValue(mb) != null && (a == null || !IsPlaceholderType(ft.GetElementType()))) continue;
					if (ft == typeof(Vector2[]) || ft == typeof(Vector3[])) f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 4));
					else if (IsPlaceholderType(ft)) f.SetValue(mb, Placeholder(ft, f.Name, mb.gameObject, path));
					else if (ft.IsArray && IsPlaceholderType(ft.GetElementType()))
					{
						if (a == null) a = Array.CreateInstance(ft.GetElementType(), 4);
						for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(Placeholder(ft.GetElementType(), f.Name, mb.gameObject, path), i);
						f.SetValue(mb, a);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsPlaceholderType(ft.GetGenericArguments()[0]))
					{
						IList list = (IList)Activator.CreateInstance(ft);
						for (int i = 0; i < 4; i++) list.Add(Placeholder(ft.GetGenericArguments()[0], f.Name, mb.gameObject, path));
						f.SetValue(mb, list);
					}
				}
			}
		}

		static bool IsPlain(Type t) { return t.IsValueType || t == typeof(string); }

		static void CopyPlain(Component from, Component to)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					if (IsPlain(f.FieldType) && !f.IsLiteral) f.SetValue(to, f.GetValue(from));
			if (from is Behaviour) ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
		}

		internal static Object Clone(Object original)
		{
			GameObject src = GameObjectOf(original);
			if ((object)src == null)
			{
				// For a non-GameObject asset only the name is copied, while Unity copies its
				// serialized data too.
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				copy.name = original.name;
				return copy;
			}
			GameObject clone = new GameObject(src.name + "(Clone)", false);
			clone.active = src.active;
			building++;
			try
			{
				// Only the source object's own components are copied, each with only its
				// value-type and string fields, while reference fields get fresh placeholders from
				// Fill; Unity also clones the children and keeps the other serialized fields.
				foreach (Component c in src.components)
				{
					Component copy = c is Transform ? clone.transform : AddComponent(clone, c.GetType(), null);
					CopyPlain(c, copy);
				}
			}
			finally { building--; }
			clone.transform.localPosition = src.transform.position;
			clone.transform.localRotation = src.transform.rotation;
			Refresh(clone);
			return original is GameObject ? clone : clone.components[src.components.IndexOf((Component)original)];
		}

		// Runs the end of a GameObject or component: OnDisable, OnDestroy, then it counts as null.
		internal static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if ((object)go == null)
			{
				Component c = obj as Component;
				if ((object)c != null) KillComponent(c);
				obj.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			foreach (Component c in go.components.ToArray()) KillComponent(c);
			go.destroyed = true;
			if ((object)go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			PlayerLoop.objects.Remove(go);
		}

		static void KillComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.onEnabledCalled) { mb.onEnabledCalled = false; Message(mb, "OnDisable"); }
				if (mb.awoken) Message(mb, "OnDestroy");
				PlayerLoop.StopCoroutines(mb, r => true);
				PlayerLoop.invokes.RemoveAll(i => i.owner == (object)mb);
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		internal static Type BehaviourType(string name, bool ignoreCase)
		{
			string key = (ignoreCase ? "i:" + name.ToLowerInvariant() : name);
			Type found;
			if (behaviourTypes.TryGetValue(key, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && string.Compare(t.Name, name, ignoreCase) == 0 && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition
						&& (ignoreCase || t.Namespace == null)) { found = t; break; }
				if (found != null) break;
			}
			if (found != null) behaviourTypes[key] = found;
			return found;
		}

		internal static void LoadLevel(string name)
		{
			foreach (GameObject go in PlayerLoop.objects.ToArray())
				if ((object)go.transform.parent == null && !go.keptOnLoad) Kill(go);
			Application.loadedLevelName = name;
			// Unlike Unity, the level is not loaded from a scene file: the scene is one new
			// GameObject carrying the MonoBehaviour class whose name exactly matches the level, if
			// such a class exists.
			Type t = BehaviourType(name, false);
			if (t == null) { Debug.Log("Scene '" + name + "' is empty: no MonoBehaviour class of that name."); return; }
			new GameObject(name).AddComponent(t);
		}
	}
}
