/*
 * Shares a text through Binding.share, attaching a screenshot in three of the four entry points.
 * Each Tweet method builds localized text with %NUM% replaced, captures the screen when an image
 * is used, and waits 1.5 s before sharing. The static isTweetButtonClicked flag, also checked by
 * the title screen, blocks repeat taps until the share call returns.
 */
using UnityEngine;

public class TweetController : MonoBehaviour {

	public	GameObject	tweetButton;

	const string	filename = "screenshot.png";

	GameController	gameController;
	StatsController	statsController;
	AchievementController	achievementController;
	
	string			filepath;
	string			hashTag;
	string			text;

	public static bool isTweetButtonClicked = false;

	void Awake()
	{
		gameController		= GetComponent<GameController>();
		statsController		= GetComponent<StatsController>();
		GameObject	tmpObj	= GameObject.FindGameObjectWithTag("AchievementController");
		if (tmpObj)	achievementController	= tmpObj.GetComponent<AchievementController>();

		// Expected location of the screenshot that CaptureScreenshot writes under the relative
		// filename.
		filepath	= Application.persistentDataPath + "/" + filename;
		hashTag		= Localize.GetString("TWEET_HASHTAG");
	}

	public void ShowPanel(string panelName)
	{
		tweetButton.SetActive(false);
	}

	public void HidePanel(string panelName)
	{
		// The button reappears only when no panel remains displayed.
		if (ControlButton.displayedPanel != string.Empty) return;

		tweetButton.SetActive(true);
	}

	public void TweetOnTitle()
	{
		if (TitleController.isButtonClicked || isTweetButtonClicked) return;

		Application.CaptureScreenshot(filename);

		isTweetButtonClicked	= true;
		AudioManager.PlayButtonSE();

		int	clearNum	= PlayerPrefs.GetInt("clearNum");
		text		= Localize.GetString("TWEET_CLEAR");
		text		= text.Replace("%NUM%", clearNum.ToString("#,0"));

		// The delay gives the screenshot time to be written before the file is shared.
		Invoke("ShareWithImage", 1.5f);
	}

	public void TweetOnGame()
	{
		if (isTweetButtonClicked) return;

		Application.CaptureScreenshot(filename);

		isTweetButtonClicked	= true;
		AudioManager.PlayButtonSE();
		
		text	= Localize.GetString("TWEET_GAME");
		decimal	meow;
		try {
			// Same sum the total panel shows, recomputed here and pinned at the maximum on
			// overflow.
			meow = statsController.total.baseMeow + gameController.totalPoint;
		} catch (System.OverflowException) {
			meow = decimal.MaxValue;
		}
		text	= text.Replace("%NUM%", meow.ToString("#,0"));

		Invoke("ShareWithImage", 1.5f);
	}

	public void TweetOnAchievement()
	{
		if (isTweetButtonClicked) return;

		isTweetButtonClicked	= true;
		AudioManager.PlayButtonSE();

		text		= Localize.GetString("TWEET_ACHIEVEMENT");
		// achievementController is set only if a tagged object existed in Awake; no screenshot is
		// taken here, so plain Share is used.
		int	num	= achievementController.GetNumOfUnlockedAchievements();
		text		= text.Replace("%NUM%", num.ToString() + "/" + AchievementController.NUM_OF_ACHIEVEMENTS);

		Invoke("Share", 1.5f);
	}

	public void TweetOnClear()
	{
		if (EndingController.isBackToTitleClicked || isTweetButtonClicked) return;

		Application.CaptureScreenshot(filename);

		isTweetButtonClicked	= true;
		AudioManager.PlayButtonSE();

		int	clearNum	= PlayerPrefs.GetInt("clearNum");
		// A count of 0 or 1 uses the first-clear text, which has no number.
		if (clearNum <= 1) {
			text		= Localize.GetString("TWEET_CLEAR_FIRST");
		} else {
			text		= Localize.GetString("TWEET_CLEAR");
			text		= text.Replace("%NUM%", clearNum.ToString("#,0"));
		}

		Invoke("ShareWithImage", 1.5f);
	}

	void ShareWithImage()
	{
		Binding.share(text, hashTag, filepath);
		// The flag is cleared once the share call returns.
		isTweetButtonClicked	= false;
	}

	void Share()
	{
		Binding.share(text, hashTag);
		isTweetButtonClicked	= false;
	}
}
