// Stand-in for the Unity engine (Animator) without a controller asset: not Unity's code. It starts in
// state "Idle"; a trigger moves it, on the next frame, to the state of the trigger's name; every
// clip lasts one second; parameters are what was set on it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type;
		public int nameHash => Animator.StringToHash(name);
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
		public float normalizedTime;
		public float length;
	}

	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

		readonly Dictionary<string, AnimatorControllerParameter> m_Parameters = new Dictionary<string, AnimatorControllerParameter>();
		readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
		readonly List<(string name, int frame)> m_PendingTriggers = new List<(string, int)>();
		string m_State = "Idle";
		float m_NormalizedTime;

		public float speed { get; set; } = 1f;
		public string stateName => m_State;
		public AnimatorControllerParameter[] parameters => m_Parameters.Values.ToArray();

		/// <summary>A name's hash (FNV-1a), remembered so that a hash can name its state again.</summary>
		public static int StringToHash(string name)
		{
			var hash = 2166136261u;
			foreach (var c in name) {
				hash = (hash ^ c) * 16777619u;
			}
			s_Names[(int)hash] = name;
			return (int)hash;
		}

		static string NameOf(int hash) => s_Names.TryGetValue(hash, out var name) ? name : hash.ToString();

		void Set(string name, AnimatorControllerParameterType type, float value)
		{
			if (!m_Parameters.ContainsKey(name)) {
				m_Parameters[name] = new AnimatorControllerParameter { name = name, type = type };
			}
			m_Values[name] = value;
		}

		public void SetTrigger(string name)
		{
			Set(name, AnimatorControllerParameterType.Trigger, 1);
			m_PendingTriggers.Add((name, Time.frameCount));
		}

		public void SetTrigger(int id) => SetTrigger(NameOf(id));
		public void ResetTrigger(string name) => m_PendingTriggers.RemoveAll(t => t.name == name);
		public void ResetTrigger(int id) => ResetTrigger(NameOf(id));
		public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
		public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value ? 1 : 0);
		public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);
		public float GetFloat(string name) => m_Values.TryGetValue(name, out var v) ? v : 0f;
		public bool IsInTransition(int layerIndex) => false;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo {
			fullPathHash = StringToHash("Base Layer." + m_State),
			normalizedTime = m_NormalizedTime,
			length = 1f,
		};

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;

		/// <summary>Time runs on in the state; the oldest trigger set before this frame moves it.</summary>
		void Update()
		{
			m_NormalizedTime += Time.deltaTime * speed;
			var i = m_PendingTriggers.FindIndex(t => t.frame < Time.frameCount);
			if (i >= 0) {
				m_State = m_PendingTriggers[i].name;
				m_PendingTriggers.RemoveAt(i);
				m_NormalizedTime = 0;
			}
		}
	}
}
