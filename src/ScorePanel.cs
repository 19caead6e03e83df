/*
 * Shows the score saved under SCORE_KEY, or 0 when none is stored, with a close button that
 * returns to the main menu.
 */
using UnityEngine;

public class ScorePanel : UIPanel {

	public tk2dUIItem btnClose;
	public tk2dTextMesh txtScore;

	public override void Open ()
	{
		btnClose.OnClick += HandleOnClickBtnClose;
	    txtScore.text = PlayerPrefs.GetInt(GameSettings.SCORE_KEY, 0).ToString();
		txtScore.Commit();
        base.Open ();
    }

	void HandleOnClickBtnClose ()
	{
		UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
	}

	public override void Close ()
	{
		btnClose.OnClick -= HandleOnClickBtnClose;
		base.Close ();
	}
}
