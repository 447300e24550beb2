/*
 * Tracks and persists play statistics in three panels: the running session, the figures copied at
 * the last reset, and all-time totals. Load restores saved values from PlayerPrefs and seeds any
 * missing key with "0". Save folds the elapsed play time into the stored value. Reset merges the
 * session into the totals and the previous panel, then zeroes it. AllUpdate recomputes current and
 * total values from GameController, ItemController, the clock and stored keys, then refreshes
 * labels. Load must run before AllUpdate is reached through ShowPanel, Save or Reset, because
 * AllUpdate parses several PlayerPrefs keys directly.
 */
using UnityEngine;
using System;

public class StatsController : MonoBehaviour {

	public	StatsPanel	current;
	public	StatsPanel	previous;
	public	StatsPanel	total;
	public	PageButton	pageButton;

	GameController		gameController;
	ItemController		itemController;
	
	/// <summary>
	/// Stored as ticks under gameStartDate; set on the first Load and untouched by Reset, so total
	/// elapsed time spans every run.
	/// </summary>
	DateTime	gameStartDate;
	/// <summary>
	/// Restarted by Reset, so current elapsed time counts from the last reset.
	/// </summary>
	DateTime	sessionStartDate;
	/// <summary>
	/// Start of the play interval not yet written to the playTime key; AllUpdate adds now minus
	/// this to the stored value, and Load, Save and Reset move it to now.
	/// </summary>
	DateTime	returnDate;

	/// <summary>
	/// Both controllers must sit on the same GameObject as this component.
	/// </summary>
	void Awake()
	{
		gameController	= this.GetComponent<GameController>();
		itemController	= this.GetComponent<ItemController>();
	}

	/// <summary>
	/// AllUpdate runs first so the totals include the session up to now, and those totals are then
	/// written back as the new stored baselines. Example: stored totalTouchNum 100 and session
	/// touchNum 20 save 120, and after touchNum is zeroed the next AllUpdate still shows 120.
	/// </summary>
	public void Reset()
	{
		AllUpdate();
		// The combined value becomes the base that AllUpdate adds totalPoint to, and the same
		// figure is saved as totalMeow for Load.
		total.baseMeow	= total.meow;
		total.resetNum++;
		PlayerPrefs.SetString("totalMeow", total.meow.ToString());
		PlayerPrefs.SetString("totalPlayTime", total.playTime.Ticks.ToString());
		PlayerPrefs.SetString("totalTouchNum", total.touchNum.ToString());
		PlayerPrefs.SetString("totalItemNum", total.itemNum.ToString());
		PlayerPrefs.SetString("totalLevelUpNum", total.levelUpNum.ToString());
		PlayerPrefs.SetString("totalBallNum", total.ballNum.ToString());
		PlayerPrefs.SetString("resetNum", total.resetNum.ToString());

		// Both clocks restart so the new session's elapsed and play time begin at zero.
		returnDate	= DateTime.Now;
		sessionStartDate = DateTime.Now;
		PlayerPrefs.SetString("sessionStartDate", sessionStartDate.Ticks.ToString());

		// Copying happens after AllUpdate, so previous holds the session's final figures.
		previous.meow			= current.meow;
		previous.elapsedTime	= current.elapsedTime;
		previous.playTime		= current.playTime;
		previous.touchNum		= current.touchNum;
		previous.itemNum		= current.itemNum;
		previous.levelUpNum		= current.levelUpNum;
		previous.ballNum		= current.ballNum;
		previous.resetBonus		= current.resetBonus;
		PlayerPrefs.SetString("previousMeow", previous.meow.ToString());
		PlayerPrefs.SetString("previousElapsedTime", previous.elapsedTime.Ticks.ToString());
		PlayerPrefs.SetString("previousPlayTime", previous.playTime.Ticks.ToString());
		PlayerPrefs.SetString("previousTouchNum", previous.touchNum.ToString());
		PlayerPrefs.SetString("previousItemNum", previous.itemNum.ToString());
		PlayerPrefs.SetString("previousLevelUpNum", previous.levelUpNum.ToString());
		PlayerPrefs.SetString("previousBallNum", previous.ballNum.ToString());
		PlayerPrefs.SetString("previousResetBonus", previous.resetBonus.ToString());

		// Only play time, touches and balls are zeroed; the playTime key is cleared as well
		// because AllUpdate reads the key, not the field.
		current.playTime	= TimeSpan.Zero;
		current.touchNum	= 0;
		current.ballNum		= 0;
		PlayerPrefs.SetString("playTime", "0");
		PlayerPrefs.SetString("touchNum", "0");
		PlayerPrefs.SetString("ballNum", "0");

		// Writes the modified preferences to disk.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Receives any panel name and reacts only to StatsPanel. Enabling current and total starts
	/// their per-frame ticking, while previous stays disabled because its figures do not change.
	/// </summary>
	public void ShowPanel(string panelName)
	{
		if (panelName != "StatsPanel") return;

		current.gameObject.SetActive(true);
		previous.gameObject.SetActive(true);
		total.gameObject.SetActive(true);

		AllUpdate();
		current.enabled = true;
		total.enabled = true;
	}

	/// <summary>
	/// Stops the per-frame updates and resets the page button before the panels are deactivated.
	/// </summary>
	public void HidePanel(string panelName)
	{
		if (panelName != "StatsPanel") return;

		current.enabled = false;
		total.enabled = false;

		pageButton.ResetPage();
		current.gameObject.SetActive(false);
		previous.gameObject.SetActive(false);
		total.gameObject.SetActive(false);
	}


	/// <summary>
	/// A missing key reads back as the empty string and is written as "0" so the parses in
	/// AllUpdate succeed; present keys are parsed into the panel fields.
	/// </summary>
	public void Load()
	{
		returnDate = DateTime.Now;

		string	tmpString = PlayerPrefs.GetString("gameStartDate");
		// First launch: the current time becomes the all-time start.
		if (tmpString == string.Empty) {
			gameStartDate = DateTime.Now;
			PlayerPrefs.SetString("gameStartDate", gameStartDate.Ticks.ToString());
		} else {
			gameStartDate = new DateTime(long.Parse(tmpString));
		}

		tmpString = PlayerPrefs.GetString("sessionStartDate");
		if (tmpString == string.Empty) {
			sessionStartDate = DateTime.Now;
			PlayerPrefs.SetString("sessionStartDate", sessionStartDate.Ticks.ToString());
		} else {
			sessionStartDate = new DateTime(long.Parse(tmpString));
		}

		tmpString = PlayerPrefs.GetString("totalMeow");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("totalMeow", "0");
		} else {
			total.baseMeow = decimal.Parse(tmpString);
		}
		// playTime and the total keys that follow are only seeded, not read into fields, because
		// AllUpdate reads them straight from PlayerPrefs.
		tmpString = PlayerPrefs.GetString("playTime");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("playTime", "0");
		}
		tmpString = PlayerPrefs.GetString("totalPlayTime");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("totalPlayTime", "0");
		}
		tmpString = PlayerPrefs.GetString("touchNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("touchNum", "0");
		} else {
			current.touchNum = decimal.Parse(tmpString);
		}
		tmpString = PlayerPrefs.GetString("totalTouchNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("totalTouchNum", "0");
		}
		tmpString = PlayerPrefs.GetString("totalItemNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("totalItemNum", "0");
		}
		tmpString = PlayerPrefs.GetString("totalLevelUpNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("totalLevelUpNum", "0");
		}
		tmpString = PlayerPrefs.GetString("ballNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("ballNum", "0");
		} else {
			current.ballNum = decimal.Parse(tmpString);
		}
		tmpString = PlayerPrefs.GetString("totalBallNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("totalBallNum", "0");
		}
		tmpString = PlayerPrefs.GetString("resetNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("resetNum", "0");
		}

		tmpString = PlayerPrefs.GetString("previousMeow");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("previousMeow", "0");
		} else {
			previous.meow = decimal.Parse(tmpString);
		}
		tmpString = PlayerPrefs.GetString("previousElapsedTime");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("previousElapsedTime", "0");
		} else {
			previous.elapsedTime = new TimeSpan(long.Parse(tmpString));
		}
		tmpString = PlayerPrefs.GetString("previousPlayTime");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("previousPlayTime", "0");
		} else {
			previous.playTime = new TimeSpan(long.Parse(tmpString));
		}
		tmpString = PlayerPrefs.GetString("previousTouchNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("previousTouchNum", "0");
		} else {
			previous.touchNum = decimal.Parse(tmpString);
		}
		tmpString = PlayerPrefs.GetString("previousItemNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("previousItemNum", "0");
		} else {
			previous.itemNum = decimal.Parse(tmpString);
		}
		tmpString = PlayerPrefs.GetString("previousLevelUpNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("previousLevelUpNum", "0");
		} else {
			previous.levelUpNum = decimal.Parse(tmpString);
		}
		tmpString = PlayerPrefs.GetString("previousBallNum");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("previousBallNum", "0");
		} else {
			previous.ballNum = decimal.Parse(tmpString);
		}
		tmpString = PlayerPrefs.GetString("previousResetBonus");
		if (tmpString == string.Empty) {
			PlayerPrefs.SetString("previousResetBonus", "0");
		} else {
			previous.resetBonus = decimal.Parse(tmpString);
		}

		// Fills current and total from the loaded values and refreshes all labels.
		AllUpdate();
	}

	/// <summary>
	/// AllUpdate first adds the unsaved interval to playTime, then returnDate moves to now and the
	/// sum is stored, so no interval is counted twice. Example: a stored 600 s plus 30 s since
	/// returnDate saves 630 s and restarts the interval.
	/// </summary>
	public void Save()
	{
		AllUpdate();
		returnDate = DateTime.Now;
		PlayerPrefs.SetString("playTime", current.playTime.Ticks.ToString());
		PlayerPrefs.SetString("touchNum", current.touchNum.ToString());
		PlayerPrefs.SetString("ballNum", current.ballNum.ToString());
		PlayerPrefs.Save();
	}

	void AllUpdate()
	{
		// Decimal addition throws OverflowException past decimal.MaxValue; the value is pinned at
		// the maximum and GameController.Ending is called.
		try {
			current.meow = current.baseMeow + gameController.totalPoint;
		} catch (OverflowException) {
			current.meow = decimal.MaxValue;
			gameController.Ending();
		}
		current.elapsedTime		= DateTime.Now - sessionStartDate;
		// Play time is the saved playTime plus the time since returnDate, not a running field.
		current.playTime		= new TimeSpan(long.Parse(PlayerPrefs.GetString("playTime"))) + (DateTime.Now - returnDate);
		current.itemNum			= itemController.GetItemNum();
		current.levelUpNum		= itemController.GetLevelUpNum();
		current.resetBonus		= gameController.bonus;
		current.UpdateLabel();

		previous.UpdateLabel();

		try {
			total.meow = total.baseMeow + gameController.totalPoint;
		} catch (OverflowException) {
			total.meow = decimal.MaxValue;
			gameController.Ending();
		}
		total.elapsedTime	= DateTime.Now - gameStartDate;
		// Each total is its stored baseline plus the current session, so the session counts once
		// until Reset merges it into the baselines.
		total.playTime		= new TimeSpan(long.Parse(PlayerPrefs.GetString("totalPlayTime"))) + current.playTime;
		total.touchNum		= decimal.Parse(PlayerPrefs.GetString("totalTouchNum")) + current.touchNum;
		total.itemNum		= decimal.Parse(PlayerPrefs.GetString("totalItemNum")) + current.itemNum;
		total.levelUpNum	= decimal.Parse(PlayerPrefs.GetString("totalLevelUpNum")) + current.levelUpNum;
		total.ballNum		= decimal.Parse(PlayerPrefs.GetString("totalBallNum")) + current.ballNum;
		// resetNum is read as stored and has no session part.
		total.resetNum		= decimal.Parse(PlayerPrefs.GetString("resetNum"));
		total.UpdateLabel();
	}
}
