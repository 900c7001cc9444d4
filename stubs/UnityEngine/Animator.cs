// Stand-in for the Unity engine: Animator and AnimatorStateInfo. No clips run: the current state's normalizedTime counts
// one per second of Time.time since the last state change (a SetBool that changes a value), or since the first query.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		float stateStart;
		bool started;

		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

		public void SetBool(string name, bool value)
		{
			if (GetBool(name) == value) return;
			bools = new Dictionary<string, bool>(bools) { [name] = value }; // a fresh copy: clones never share it
			stateStart = Time.time;
			started = true;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (!started) stateStart = Time.time;
			started = true;
			return new AnimatorStateInfo { normalizedTime = Time.time - stateStart };
		}

		public bool IsInTransition(int layerIndex) => false;
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}
}
