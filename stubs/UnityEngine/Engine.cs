// Part of the engine stand-in: the player loop (Awake, OnEnable, Start, FixedUpdate, Update, coroutines,
// Invoke, LateUpdate, OnGUI, visibility, Destroy, scene loads) and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int lastFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	internal static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<GameObject> suspended = new List<GameObject>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static bool buildingAsset;
		static int suspendWake;
		internal static string pendingScene;

		class InvokeEntry {
			internal MonoBehaviour target;
			internal string method;
			internal float due, rate;
		}

		internal static void Reset() {
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			components.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			suspended.Clear();
			loads.Clear();
			suspendWake = 0;
			buildingAsset = false;
			pendingScene = null;
		}

		internal static void Register(GameObject go) {
			objects.Add(go);
			if (suspendWake > 0) suspended.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects() {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isAsset) yield return go;
		}

		internal static IEnumerable<T> FindAll<T>() where T : Object {
			foreach (GameObject go in LiveObjects()) {
				if (!go.activeInHierarchy) continue;
				if (go is T g) yield return g;
				foreach (Component c in go.components.ToArray())
					if (c is T t && !c.destroyed && c.IsEnabled) yield return t;
			}
		}

		internal static Component Attach(GameObject go, Component c) {
			c.m_GameObject = go;
			go.components.Add(c);
			components.Add(c);
			return c;
		}

		// --- activation ---------------------------------------------------------------------

		internal static void Wake(Component c) {
			if (suspendWake == 0 && c.gameObject.activeInHierarchy) Awake(c);
		}

		static void Awake(Component c) {
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Messages.Call(c, "Awake", null, false);
			if (c.IsEnabled && c.gameObject.activeInHierarchy) Enable(c);
		}

		static void Enable(Component c) {
			if (c.enabledCalled || c.destroyed) return;
			c.enabledCalled = true;
			if (!c.started && !pendingStart.Contains(c)) pendingStart.Add(c);
			Messages.Call(c, "OnEnable", null, false);
		}

		static void Disable(Component c) {
			if (!c.enabledCalled) return;
			c.enabledCalled = false;
			Messages.Call(c, "OnDisable", null, false);
		}

		internal static void EnabledChanged(Behaviour b) {
			if (!b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Enable(b); else Disable(b);
		}

		internal static void ActiveChanged(GameObject go, bool before) {
			if (suspendWake > 0 || go.isAsset) return;
			bool after = go.activeInHierarchy;
			if (before == after) return;
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
				GameObject g = t.gameObject;
				if (g.activeInHierarchy != after) continue;
				foreach (Component c in g.components.ToArray()) {
					if (after) {
						if (!c.awoken) Awake(c);
						else if (c.IsEnabled) Enable(c);
					} else {
						Disable(c);
						coroutines.RemoveAll(co => co.owner == c);
					}
				}
			}
		}

		// Objects built while waking is suspended (a scene being built, a clone being made) wake together.
		internal static void Suspend() { suspendWake++; }

		internal static void Resume() {
			if (--suspendWake > 0) return;
			GameObject[] built = suspended.ToArray();
			suspended.Clear();
			foreach (GameObject go in built) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) Awake(c);
			}
		}

		// --- the frame ----------------------------------------------------------------------

		static void RunStarts() {
			for (int guard = 0; pendingStart.Count > 0 && guard < 100; guard++) {
				Component[] batch = pendingStart.ToArray();
				bool any = false;
				foreach (Component c in batch) {
					if (c.destroyed) { pendingStart.Remove(c); continue; }
					if (!c.enabledCalled) continue;
					pendingStart.Remove(c);
					c.started = true;
					any = true;
					object r = Messages.Call(c, "Start", null, false);
					if (r is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
				}
				if (!any) break;
			}
		}

		// Only the components enabled when the pass begins get the message: one switched on during it waits for the
		// next frame, as in Unity.
		static void Broadcast(string message) {
			foreach (Component c in components.FindAll(x => x.started && x.enabledCalled)) {
				if (c.destroyed || !c.enabledCalled) continue;
				if (!Messages.Has(c.GetType(), message)) continue;
				Messages.Call(c, message, null, false);
			}
		}

		internal static void Frame() {
			Time.BeginFrame();
			RunStarts();
			Time.fixedAccumulator += Time.deltaTime;
			while (Time.fixedAccumulator >= Time.fixedDeltaTime * 0.999f) {
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				RunStarts();
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			// OnGUI runs once a frame here, whereas Unity calls it several times a frame, once for
			// each GUI event such as Layout and Repaint.
			Broadcast("OnGUI");
			GUI.EndFrame();
			Renderer.CheckVisibility();
			EndFrame();
		}

		static void EndFrame() {
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray()) {
				// Queued objects are destroyed only here, after OnGUI, so an object destroyed in
				// Update still gets that frame's OnGUI; Unity destroys it after the Update loop
				// and before rendering, and its OnGUI comes after rendering.
				if (entry.Value > Time.time) continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
			foreach (AsyncOperation op in loads.ToArray()) {
				// Progress rises by a fixed 0.3 each frame and stops at 0.9, so it goes 0.3, 0.6,
				// 0.9 and a load that allows activation finishes at the third frame's end; in
				// Unity, progress follows the real loading.
				op.progress = Mathf.Min(op.progress + 0.3f, 0.9f);
				if (op.progress >= 0.9f && op.allowSceneActivation) {
					loads.Remove(op);
					LoadSceneNow(op.sceneName);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				LoadSceneNow(scene);
			}
		}

		// --- scenes -------------------------------------------------------------------------

		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static string activeScene = "";

		internal static void LoadSceneNow(string name) {
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in LiveObjects())
				if (go.transform.m_Parent == null && !go.dontDestroy) DestroyNow(go);
			activeScene = name;
			Suspend();
			try {
				scenes[index].Value();
			} finally {
				Resume();
			}
		}

		// --- destroy ------------------------------------------------------------------------

		internal static void QueueDestroy(Object obj, float when) {
			if (obj is GameObject go && go.isAsset) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) return;
			if (obj is GameObject go) {
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
					foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
			} else if (obj is Component c && !(c is Transform)) {
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
		}

		static void DestroyComponent(Component c) {
			if (c.destroyed) return;
			Disable(c);
			if (c.awoken) Messages.Call(c, "OnDestroy", null, false);
			c.destroyed = true;
			components.Remove(c);
			pendingStart.Remove(c);
			coroutines.RemoveAll(co => co.owner == c);
			invokes.RemoveAll(i => i.target == c);
		}

		// --- coroutines and Invoke ----------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			if (Advance(co)) coroutines.Add(co);
			return co;
		}

		// Runs the coroutine to its next yield; false when it has finished.
		static bool Advance(Coroutine co) {
			while (true) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					co.done = true;
					return false;
				}
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return false; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				co.lastFrame = Time.frameCount;
				return true;
			}
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || co.lastFrame == Time.frameCount || !coroutines.Contains(co)) continue;
				object w = co.wait;
				bool ready = w is WaitForSeconds ? Time.time >= co.resumeAt
					: w is Coroutine other ? other.done
					: w is AsyncOperation op ? op.isDone
					: true;
				if (!ready) continue;
				if (!Advance(co)) coroutines.Remove(co);
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float time, float rate) {
			invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour target) { invokes.RemoveAll(i => i.target == target); }

		static void RunInvokes() {
			foreach (InvokeEntry entry in invokes.ToArray()) {
				for (int n = 0; n < 100 && invokes.Contains(entry) && entry.due <= Time.time; n++) {
					if (entry.rate <= 0f) invokes.Remove(entry); else entry.due += entry.rate;
					Messages.Call(entry.target, entry.method, null, false, out bool found);
					if (!found) {
						Debug.LogError("Trying to Invoke method: " + entry.target.GetType().Name + "." + entry.method + " couldn't be called.");
						invokes.Remove(entry);
					}
				}
			}
		}

		// --- Instantiate --------------------------------------------------------------------

		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object {
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Suspend();
			GameObject copy;
			try {
				copy = CloneTree(source, null, map);
				copy.m_Name = source.m_Name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			} finally {
				Resume();
			}
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.m_Name);
			copy.isAsset = false;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) { copy.transform.m_Parent = parent; parent.children.Add(copy.transform); }
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				map[c] = Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Transform child in source.transform.children)
				if (!child.destroyed) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static readonly string[] engineFields = { "instanceId", "destroyed", "m_Name", "m_GameObject", "awoken", "started", "enabledCalled" };

		// Copies what Unity would serialize: public and [SerializeField] fields of the game's scripts, all the
		// fields of the stand-in's own components; references into the cloned hierarchy point at the clones.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || Array.IndexOf(engineFields, f.Name) >= 0 || f.IsNotSerialized) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engineType));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool shallow) {
			// A null field stays null in the copy whatever its type, whereas Unity's serializer
			// has no null for fields of custom serializable classes and gives the clone a new
			// instance there.
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || shallow && !(value is Array)) return value;
			if (value is Array array) {
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, false), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map, false));
				return copy;
			}
			if (type.IsSerializable && !type.IsValueType && type.GetConstructor(Type.EmptyTypes) != null) {
				object copy = Activator.CreateInstance(type);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(value), map, false));
				return copy;
			}
			return value;
		}
	}
}
