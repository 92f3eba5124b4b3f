// Stand-in for Unity's Animator: no clips are played. The host stands in for the controller: it gives a state
// a length, a next state at its end and events (method names sent with SendMessage at a time).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>A controller state as the host describes it.</summary>
        public class State
        {
            public float Length = 1f;
            public string Next;
            public readonly List<KeyValuePair<float, string>> Events = new List<KeyValuePair<float, string>>();
        }

        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>();

        /// <summary>Host: the controller's states by name; a state not listed lasts one second.</summary>
        public Dictionary<string, State> States = new Dictionary<string, State>();

        /// <summary>Host: the state the controller starts in.</summary>
        public string DefaultState;

        [NonSerialized] private string _current;
        [NonSerialized] private float _time;

        /// <summary>Host: describes a state.</summary>
        public void SetState(string name, float length, string next = null, params (float time, string method)[] events)
        {
            var state = new State { Length = length, Next = next };
            state.Events.AddRange(events.Select(e => new KeyValuePair<float, string>(e.time, e.method)));
            States[name] = state;
        }

        public static int StringToHash(string name)
        {
            var hash = 2166136261u;
            foreach (var c in name) hash = (hash ^ c) * 16777619u;
            Names[(int)hash] = name;
            return (int)hash;
        }

        public void Play(string stateName) => Play(stateName, 0, 0f);
        public void Play(string stateName, int layer, float normalizedTime) => Enter(stateName, normalizedTime);
        public void Play(int stateNameHash, int layer, float normalizedTime) => Enter(Names[stateNameHash], normalizedTime);
        public void CrossFade(string stateName, float transitionDuration) => Enter(stateName, 0f);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureStarted();
            return new AnimatorStateInfo(_current, StateOf(_current).Length > 0 ? _time / StateOf(_current).Length : 1f);
        }

        private State StateOf(string name) => name != null && States.TryGetValue(name, out var s) ? s : new State();

        private void EnsureStarted()
        {
            if (_current == null) Enter(DefaultState ?? "", 0f);
        }

        private void Enter(string name, float normalizedTime)
        {
            _current = name;
            _time = normalizedTime * StateOf(name).Length;
            StringToHash(name);
        }

        /// <summary>Runs the state's time on, firing its events and moving to its next state at its end.</summary>
        internal void Advance(float dt)
        {
            EnsureStarted();
            var from = _time;
            _time += dt;
            var state = StateOf(_current);
            var ending = state.Next != null && _time >= state.Length;
            var current = _current;
            foreach (var e in state.Events.Where(e => e.Key >= from && (ending ? e.Key <= state.Length : e.Key < _time)).ToList())
            {
                gameObject.SendMessage(e.Value);
                if (_current != current) return;
            }
            if (ending) Enter(state.Next, 0f);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            _name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
        public int shortNameHash => Animator.StringToHash(_name);
        public int fullPathHash => Animator.StringToHash("Base Layer." + _name);
        public bool IsName(string name) => name == _name || name == "Base Layer." + _name;
    }
}
