// Stand-in for the PlayMaker state-machine runtime: states with their actions and event-named transitions, built in code.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ActionCategoryAttribute : System.Attribute
    {
        /// <summary>
        /// The category is dropped here, while PlayMaker's attribute keeps it for its editor's
        /// action list.
        /// </summary>
        public ActionCategoryAttribute(string category)
        {
        }
    }

    public class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }

        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        /// <summary>
        /// Each action of the active state gets OnUpdate every frame, since there is no Finish
        /// here. PlayMaker stops updating an action once it has called Finish.
        /// </summary>
        public virtual void OnUpdate() { }
        public virtual void OnLateUpdate() { }
    }

    public class Fsm
    {
        class State
        {
            public string name;
            public FsmStateAction[] actions;
            public Dictionary<string, string> transitions = new Dictionary<string, string>();
        }

        readonly Dictionary<string, State> states = new Dictionary<string, State>();
        readonly Queue<string> pendingEvents = new Queue<string>();
        State startState;
        State activeState;
        bool transitioning;

        public string ActiveStateName
        {
            get { return activeState != null ? activeState.name : null; }
        }

        public void AddState(string name, params FsmStateAction[] actions)
        {
            State state = new State { name = name, actions = actions };
            states[name] = state;
            if (startState == null)
                startState = state;
        }

        public void AddTransition(string from, string eventName, string to)
        {
            states[from].transitions[eventName] = to;
        }

        // Called by PlayMakerFSM.Start: enters the first added state.
        internal void Start()
        {
            if (startState == null || activeState != null)
                return;
            transitioning = true;
            try
            {
                Enter(startState, "(start)");
            }
            finally
            {
                transitioning = false;
            }
            RunPendingEvents();
        }

        public void Event(string name)
        {
            pendingEvents.Enqueue(name);
            if (!transitioning)
                RunPendingEvents();
        }

        void RunPendingEvents()
        {
            while (pendingEvents.Count > 0)
            {
                string name = pendingEvents.Dequeue();
                string next;
                if (activeState == null || !activeState.transitions.TryGetValue(name, out next))
                    continue;
                transitioning = true;
                try
                {
                    State from = activeState;
                    foreach (FsmStateAction action in from.actions)
                        action.OnExit();
                    Enter(states[next], from.name);
                }
                finally
                {
                    transitioning = false;
                }
            }
        }

        void Enter(State state, string fromName)
        {
            Debug.Log("FSM: " + fromName + " -> " + state.name);
            activeState = state;
            foreach (FsmStateAction action in state.actions)
            {
                action.Fsm = this;
                action.OnEnter();
            }
        }

        internal void Update()
        {
            ForActive(action => action.OnUpdate());
        }

        internal void LateUpdate()
        {
            ForActive(action => action.OnLateUpdate());
        }

        // Stops at a transition, so the next state's actions wait for the next frame.
        void ForActive(System.Action<FsmStateAction> call)
        {
            State state = activeState;
            if (state == null)
                return;
            foreach (FsmStateAction action in state.actions)
            {
                if (activeState != state)
                    break;
                call(action);
            }
        }
    }
}

// The game has this using and calls nothing in it; a namespace with no type is not seen from another assembly.
namespace HutongGames.PlayMaker.Actions
{
    internal static class NamespaceMarker
    {
    }
}
