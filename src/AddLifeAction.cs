/*
 * Runs when the state machine enters the continue step: it hides the gameplay panel, waits one
 * second, then fades in and shows the continue screen. On exit, the continue screen is torn down
 * only if lives remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;

[ActionCategory("GameController")]
public class AddLifeAction : FsmStateAction {
	public override void OnEnter() {
		// The coroutine is started on UIController's instance, so it runs there rather than on
		// this action.
		UIController.Instance.StartCoroutine(ShowContinueScreen());

	}

	IEnumerator ShowContinueScreen() {
		UIController.Instance.ClosePanel(HTSequenceId.GamePlayScreen);
		yield return new WaitForSeconds(1);
		ScreenTransitionController.Instance.FadeIn(delegate {
			UIController.Instance.ChangePanel(HTSequenceId.ContinueScreen);
		});
	}

	public override void OnExit ()
	{
		base.OnExit ();
		// With zero lives the continue screen, the scene and the fade are left for whatever state
		// comes next.
		if(LifeController.Instance.lives > 0) {
			UIController.Instance.CloseCurrentPanel();
			NotificationCenter.Post(NotificationType.ClearScene);
			ScreenTransitionController.Instance.FadeOut();
		}
	}
}
