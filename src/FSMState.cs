using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the states that FSMController adds by name; map holds each transition's next state.
/// </summary>
public abstract class FSMState : MonoBehaviour
{
    [HideInInspector]
    public FSMController fsm;
    public Dictionary<string, FSMState> map = new Dictionary<string, FSMState>();
    // Set by PerformTransition before OnEnter.
    public object dataObject;

    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnLateUpdate()
    {
    }
}
