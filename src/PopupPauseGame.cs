/*
 * Pause menu. Showing pauses the game and hiding resumes it through GameResult, and showFlag
 * mirrors that state. Resume restores the time scale in single player. In multiplayer it may
 * reopen the energy purchase or, when the local player has no health, the continue prompt. Quit
 * leaves the game.
 */
using UnityEngine;

public class PopupPauseGame : Popup
{
	public GameObject btnReusme;

	private static PopupPauseGame _instance;

	public bool showFlag;

	public static PopupPauseGame Instance
	{
		get
		{
			return PopupPauseGame._instance;
		}
	}

	private void Start()
	{
		PopupPauseGame._instance = this;
		// The menu starts hidden, and this Hide also calls ResumeGame.
		this.Hide();
	}

	public override void Show()
	{
		base.Show();
		GameResult.PauseGame();
		this.showFlag = true;
	}

	public override void Hide()
	{
		base.Hide();
		GameResult.ResumeGame();
		this.showFlag = false;
	}

	public void Invoke_Resume()
	{
		this.Hide();
		Common.PlayForcedSound("click");
		GameUI.blockButtonCount = 100;
		if (!GameUI.isMulti)
		{
			// Only single player resets the time scale here.
			Time.timeScale = 1f;
		}
		else if (GameUI.energyFlag)
		{
			PopupPurchase_EnergyInGame.Instance.Show();
		}
		else if (Player.GetMyPlayer() && Player.GetMyPlayer().hp <= 0f)
		{
			GameManager.Instance.ShowContinueInGame_multi();
		}
	}

	public void Invoke_Quit()
	{
		this.Hide();
		Common.PlayForcedSound("click");
		GameResult.LeaveGame();
	}
}
