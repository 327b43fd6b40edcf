// Part of the engine stand-in: Unity's messages (Update, OnTriggerEnter, SendMessage...) found by name on any access level.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	internal static class Messages {
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), List<MethodInfo>> cache = new Dictionary<(Type, string), List<MethodInfo>>();

		// Methods of that name, most derived declaration first.
		static List<MethodInfo> Methods(Type type, string name) {
			if (cache.TryGetValue((type, name), out List<MethodInfo> found)) return found;
			found = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) found.Add(m);
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(Type type, string name) { return Methods(type, name).Count > 0; }

		static MethodInfo Pick(Type type, string name, object value, bool hasValue) {
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Methods(type, name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType || !hasValue : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			if (hasValue && one != null) return one;
			return none ?? one;
		}

		// Calls the method on one component; returns what it returned. found tells whether there was one.
		internal static object Call(Component c, string name, object value, bool hasValue, out bool found) {
			MethodInfo m = Pick(c.GetType(), name, value, hasValue);
			found = m != null;
			if (m == null) return null;
			object[] args = null;
			if (m.GetParameters().Length == 1) {
				Type p = m.GetParameters()[0].ParameterType;
				args = new object[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			try {
				return m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static object Call(Component c, string name, object value, bool hasValue) {
			return Call(c, name, value, hasValue, out bool found);
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options) {
			bool answered = false;
			if (go && go.activeInHierarchy) {
				foreach (Component c in go.components.ToArray()) {
					if (c.destroyed) continue;
					object r = Call(c, name, value, hasValue, out bool found);
					answered |= found;
					if (found && r is System.Collections.IEnumerator routine && c is MonoBehaviour mb)
						Engine.StartCoroutine(mb, routine);
				}
			}
			if (!answered && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
