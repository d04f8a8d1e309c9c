// Stand-in for Unity's Animator and a small controller that the host builds in code: states with
// a length, StateMachineBehaviours and animation events (a method name invoked on the object's
// scripts), and transitions on a bool, a trigger (consumed) or the end of the state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class RuntimeAnimatorController
	{
		internal readonly List<AnimatorState> states = new List<AnimatorState>();

		/// <summary>The first state added is the default state.</summary>
		public AnimatorState AddState(string name, float length, params StateMachineBehaviour[] behaviours)
		{
			AnimatorState state = new AnimatorState(name, length, behaviours);
			states.Add(state);
			return state;
		}
	}

	public class AnimatorState
	{
		internal readonly string name;
		internal readonly float length;
		internal readonly StateMachineBehaviour[] behaviours;
		internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
		internal readonly List<Func<Animator, bool>> conditions = new List<Func<Animator, bool>>();
		internal readonly List<AnimatorState> targets = new List<AnimatorState>();

		internal AnimatorState(string name, float length, StateMachineBehaviour[] behaviours)
		{
			this.name = name;
			this.length = length;
			this.behaviours = behaviours;
		}

		public AnimatorState AddEvent(float time, string function)
		{
			events.Add(new KeyValuePair<float, string>(time, function));
			return this;
		}

		public AnimatorState OnBool(string parameter, bool value, AnimatorState target)
		{
			return AddTransition(a => a.GetBool(parameter) == value, target);
		}

		public AnimatorState OnTrigger(string trigger, AnimatorState target)
		{
			return AddTransition(a => a.ConsumeTrigger(trigger), target);
		}

		public AnimatorState OnEnd(AnimatorState target)
		{
			return AddTransition(a => a.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f, target);
		}

		private AnimatorState AddTransition(Func<Animator, bool> condition, AnimatorState target)
		{
			conditions.Add(condition);
			targets.Add(target);
			return this;
		}
	}

	public struct AnimatorStateInfo
	{
		private readonly string name;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			this.name = name;
			this.normalizedTime = normalizedTime;
		}

		public float normalizedTime { get; private set; }

		public bool IsName(string name) { return this.name == name; }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;

		private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		private readonly HashSet<int> triggers = new HashSet<int>();
		private AnimatorState current;
		private float stateTime;

		/// <summary>FNV-1a, so a name gives the same id in every run.</summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name) hash = (hash ^ c) * 16777619;
			return (int)hash;
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool value; return bools.TryGetValue(id, out value) && value; }
		public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }
		public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }

		internal bool ConsumeTrigger(string name) { return triggers.Remove(StringToHash(name)); }

		/// <summary>
		/// Always false in this stub, because a transition switches state at once within one Tick,
		/// unlike Unity, where it is true while a transition with a duration blends.
		/// </summary>
		public bool IsInTransition(int layerIndex) { return false; }

		/// <summary>
		/// The layer index is ignored in this stub, which has only the one state machine, unlike
		/// Unity, which reads the state of the layer asked for.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (current == null) return new AnimatorStateInfo(null, 0f);
			return new AnimatorStateInfo(current.name, current.length > 0f ? stateTime / current.length : 1f);
		}

		/// <summary>As Unity does without keepAnimatorStateOnDisable: a re-enabled animator starts
		/// over from its default state with its parameters cleared.</summary>
		internal override void OnLive(bool live)
		{
			current = null;
			bools.Clear();
			triggers.Clear();
		}

		internal void Tick(float deltaTime)
		{
			if (runtimeAnimatorController == null || runtimeAnimatorController.states.Count == 0) return;
			if (current == null)
			{
				Enter(runtimeAnimatorController.states[0]);
				return;
			}
			float before = stateTime;
			stateTime += deltaTime;
			FireEvents(before);
			for (int i = 0; i < current.conditions.Count; i++)
			{
				if (current.conditions[i](this))
				{
					foreach (StateMachineBehaviour b in current.behaviours)
					{
						Engine.Run(() => b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0), current.name + " OnStateExit");
					}
					Enter(current.targets[i]);
					return;
				}
			}
			foreach (StateMachineBehaviour b in current.behaviours)
			{
				Engine.Run(() => b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0), current.name + " OnStateUpdate");
			}
		}

		private void Enter(AnimatorState state)
		{
			current = state;
			stateTime = 0f;
			foreach (StateMachineBehaviour b in state.behaviours)
			{
				Engine.Run(() => b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0), state.name + " OnStateEnter");
			}
			FireEvents(-1f);
		}

		private void FireEvents(float after)
		{
			foreach (KeyValuePair<float, string> e in current.events.Where(e => e.Key > after && e.Key <= stateTime))
			{
				Engine.SendToObject(gameObject, e.Value);
			}
		}
	}
}
