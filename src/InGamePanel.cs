/*
 * In-game HUD that shows the score, best score and food can count, and turns on-screen buttons
 * into player input. The three notification listeners live from Awake to OnDestroy, so the labels
 * follow every change. Button handlers are attached only between Open and Close. Open seeds the
 * can and best-score labels from the controllers because the notifications report only later
 * changes.
 */
using UnityEngine;

public class InGamePanel : UIPanel {
	public tk2dUIItem btnPause;
	public tk2dUIItem btnLeft;
	public tk2dUIItem btnRight;
	public tk2dUIItem btnUp;
	public tk2dTextMesh txttopScore;
	public tk2dTextMesh txtScore;
	public tk2dTextMesh txtFoodCanCount;

	protected override void Awake ()
	{
		base.Awake ();
		NotificationCenter.AddListener(HandleScoreUpdated, NotificationType.ScoreUpdated);
		NotificationCenter.AddListener(HandleNewHighScore, NotificationType.NewHighScore);
		NotificationCenter.AddListener(HandleFoodCanCountUpdated, NotificationType.FoodCanCountUpdated);
	}

	private void OnDestroy ()
	{
		NotificationCenter.RemoveListener(HandleScoreUpdated, NotificationType.ScoreUpdated);
		NotificationCenter.RemoveListener(HandleNewHighScore, NotificationType.NewHighScore);
		NotificationCenter.RemoveListener(HandleFoodCanCountUpdated, NotificationType.FoodCanCountUpdated);
	}

	public override void Open ()
    {
		txtFoodCanCount.text = FoodCanController.Instance.CanCount.ToString();
		txtFoodCanCount.Commit();
		btnPause.OnClick += HandleBtnPauseOnClick;
		btnLeft.OnDown += HandleBtnLeftOnDown;
		btnRight.OnDown += HandleBtnRightOnDown;
		btnLeft.OnUp += HandleBtnHorizontalUp;
		btnRight.OnUp += HandleBtnHorizontalUp;
		btnUp.OnDown += HandleBtnJumpClick;
		txttopScore.text = "BEST " + ScoreController.Instance.GetTopScore().ToString();
		txttopScore.Commit();
		base.Open ();
	}

    void HandleScoreUpdated(Notification note)
    {
		// The notification payload must be a boxed int, or the cast throws.
		txtScore.text = ((int) note.data).ToString();
		txtScore.Commit();
    }

	void HandleFoodCanCountUpdated(Notification note)
	{
		txtFoodCanCount.text = ((int) note.data).ToString();
		txtFoodCanCount.Commit();
	}

	void HandleNewHighScore(Notification note)
	{
		txttopScore.text = "BEST "+((int) note.data);
		txttopScore.Commit();
	}

	public override void Close ()
	{
		btnPause.OnClick -= HandleBtnPauseOnClick;
		btnLeft.OnDown -= HandleBtnLeftOnDown;
		btnRight.OnDown -= HandleBtnRightOnDown;
		btnLeft.OnUp -= HandleBtnHorizontalUp;
		btnRight.OnUp -= HandleBtnHorizontalUp;
		btnUp.OnDown -= HandleBtnJumpClick;
		base.Close ();
	}

	void HandleBtnPauseOnClick ()
	{
		// Gameplay listeners receive GamePause before the panel switches to the pause menu.
		NotificationCenter.Post(NotificationType.GamePause);
		UIController.Instance.ChangePanel(HTSequenceId.PauseMenuScreen);
	}

	void HandleBtnLeftOnDown ()
	{
		// Left sets the axis to -1 and right to +1. Releasing either button resets it to 0, so
		// releasing one while the other is still held stops movement.
		PlayerController.instance.hAxis = -1;
	}

	void HandleBtnRightOnDown ()
	{
		PlayerController.instance.hAxis = 1;
	}

	void HandleBtnHorizontalUp ()
	{
		PlayerController.instance.hAxis = 0;
	}

	void HandleBtnJumpClick ()
	{
		// Jump fires when the button is pressed (OnDown), not when it is released.
		NotificationCenter.Post(NotificationType.PlayerJump);
	}
}
