// Stand-in for PlayMaker's FSM component: drives its Fsm from the frame loop and broadcasts events to every live one.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    static readonly List<PlayMakerFSM> live = new List<PlayMakerFSM>();

    // Made at construction so the host can build the graph before Start.
    public Fsm Fsm = new Fsm();

    void OnEnable()
    {
        live.Add(this);
    }

    void OnDisable()
    {
        live.Remove(this);
    }

    void Start()
    {
        Fsm.Start();
    }

    void Update()
    {
        Fsm.Update();
    }

    void LateUpdate()
    {
        Fsm.LateUpdate();
    }

    public static void BroadcastEvent(string name)
    {
        foreach (PlayMakerFSM fsm in live.ToArray())
            fsm.Fsm.Event(name);
    }
}
