// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, with coroutines run by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectInternal;

		public GameObject gameObject { get => gameObjectInternal; internal set => gameObjectInternal = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awake && gameObject.activeInHierarchy)
					EngineHost.Call(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal string methodName;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal void ResetLifecycle()
		{
			awake = started = false;
			coroutines = new List<Coroutine>();
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = EngineHost.Method(GetType(), methodName);
			return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			var co = new Coroutine { routine = routine, methodName = methodName };
			coroutines.Add(co);
			EngineHost.Advance(co);
			return co;
		}

		public void StopCoroutine(string methodName) => coroutines.ForEach(c => c.done |= c.methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => coroutines.ForEach(c => c.done |= c.routine == routine);
		public void StopCoroutine(Coroutine routine) => routine.done = true;
		public void StopAllCoroutines() => coroutines.ForEach(c => c.done = true);
	}
}
