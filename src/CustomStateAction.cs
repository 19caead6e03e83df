/*
 * Empty PlayMaker action base that adds nothing to FsmStateAction; IdleStateAction derives from
 * it.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class CustomStateAction : FsmStateAction {

}
