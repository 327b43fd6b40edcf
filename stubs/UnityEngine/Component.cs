// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the parts of a GameObject and the script base.
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_GameObject;
		internal bool awoken, started, enabledCalled;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }

		public string tag {
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		internal virtual bool IsEnabled { get { return true; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }

		public void BroadcastMessage(string methodName) {
			// BroadcastMessage(string) here never complains when no component has the method, as
			// it always passes DontRequireReceiver; Unity's overload defaults to RequireReceiver
			// and logs an error in that case.
			foreach (Transform t in m_GameObject.GetComponentsInChildren<Transform>())
				Messages.Send(t.gameObject, methodName, null, false, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class Behaviour : Component {
		bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		internal override bool IsEnabled { get { return m_Enabled; } }
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator routine = Messages.Call(this, methodName, value, value != null) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.CancelInvoke(this); }

		public static void print(object message) { Debug.Log(message); }
	}
}
