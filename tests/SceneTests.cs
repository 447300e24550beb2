/*
 * Drives each scene through Play with chosen frame times and checks which scenes load, what plugin
 * calls and share lines are printed, and what the save holds afterwards. Engine state, prefs and
 * the controllers' static flags are shared, so the tests run one at a time and each builds a new
 * Play to reset them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests {

	[Fact]
	public void TransitionOpensTitleWhichStartsTheGame () {
		Play play = new Play("Transition");
		// The Transition scene hands over to Title in well under 0.15 seconds.
		play.Run(0.15f);
		Assert.Equal("Title", Engine.sceneName);
		// Loading Title prints exactly these two plugin calls, banner first, then the score
		// center.
		Assert.Equal(new[] { "plugin com.norlarix.nativeplugin.AdController.initAdBanner(currentActivity, \"ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX\", null)",
			"plugin com.norlarix.nativeplugin.ScoreCenterController.initScoreCenter(currentActivity)" }, play.Lines("plugin"));
		// A fresh save has no clears, so the clear count label and the ending button are absent.
		Assert.Null(play.Find("LabelClearNum"));
		Assert.Null(play.Find("EndingButton"));
		play.Click("StartButton");
		// Counting the 0.1 s from Click, Title is still shown at 0.8 s and Game has loaded by 1.2
		// s.
		play.Run(0.7f);
		Assert.Equal("Title", Engine.sceneName);
		play.Run(0.4f);
		// Every load prints a scene line, so this order shows that Title reaches Game through the
		// Transition scene.
		Assert.Equal(new[] { "scene Transition", "scene Title", "scene Transition", "scene Game" }, play.Lines("scene"));
	}

	[Fact]
	public void EscapeQuitsTitleAndTransition () {
		foreach(string scene in new[] { "Title", "Transition" }) {
			// A new Play on each pass gives a fresh save folder and resets the quit flag.
			Play play = new Play(scene);
			Input.keys.Add(KeyCode.Escape);
			Engine.Frame(0.01f);
			Assert.True(Engine.quit);
			Assert.Equal(new[] { "quit" }, play.Lines("quit"));
		}
	}

	[Fact]
	public void MaximumMeowsClearTheGameAndPlayTheEnding () {
		// The seed runs before Game loads, so the near-maximum meows, the items and the bonus are
		// already saved when it starts.
		Play play = new Play("Game", () => { Play.Meows(decimal.MaxValue - 100); PlayerPrefs.SetString("item-3", "100"); PlayerPrefs.SetString("bonus", "5"); });
		play.Run(0.2f);
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame(0.1f);
		Assert.Null(GameObject.Find("UI Root"));
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement-11"));
		Assert.Equal(1, PlayerPrefs.GetInt("clearNum"));
		// Clearing resets the bonus and the item counts to "0".
		Assert.Equal("0", PlayerPrefs.GetString("bonus"));
		Assert.Equal("0", PlayerPrefs.GetString("item-3"));
		Assert.Contains("plugin com.norlarix.nativeplugin.AdController.moveOffBanner()", play.Lines("plugin"));
		Assert.Contains("plugin com.norlarix.nativeplugin.ScoreCenterController.reportScore(\"com.norlarix.CatClicker.Clears\", 1)", play.Lines("plugin"));
		play.Run(1.7f);
		Assert.Equal("Ending", Engine.sceneName);
		string[] messages = { "ENDING_MSG_0", "ENDING_MSG_1", "ENDING_MSG_2" };
		foreach(string key in messages) {
			// With 0.1 s frames each message is checked 3.1 s into an 8 s slot, so the three
			// messages take 24 s.
			play.Run(3.1f, 0.1f);
			Assert.Equal(Localize.GetString(key), play.Text("Label"));
			play.Run(4.9f, 0.1f);
		}
		play.Run(0.2f, 0.1f);
		Assert.NotNull(play.Find("TweetButton"));
		// Only one banner init appears across Game and Ending.
		Assert.Single(play.Lines("plugin com.norlarix.nativeplugin.AdController.initAdBanner"));
		Assert.False(Play.Get<Cat>("Cat").enabled);
		// After 7.5 s more the cat has come forward to z = -4 and takes input again.
		play.Run(7.5f, 0.1f);
		Assert.Equal(-4f, GameObject.Find("Cat").transform.position.z);
		Assert.True(Play.Get<Cat>("Cat").enabled);
		Assert.False(Play.Get<Cat>("Cat").isHide);
		play.Click("TweetButton");
		play.Run(1.5f);
		Assert.Contains("\"I cleared the game!\"", play.Lines("plugin com.norlarix.nativeplugin.SNSController")[0]);
		play.Click("BackToTitleButton");
		play.Run(0.2f);
		// The title now shows the saved clear count of 1.
		Assert.Equal("★1", play.Text("LabelClearNum"));
		play.Click("EndingButton");
		play.Run(1.6f);
		Assert.Equal("Ending", Engine.sceneName);
	}

	[Fact]
	public void SharesTakeAScreenshotAndSendTextOnce () {
		// A saved clear count of 2 makes Title show the tweet button.
		Play play = new Play("Title", () => PlayerPrefs.SetInt("clearNum", 2));
		string path = System.IO.Path.Combine(Application.persistentDataPath, "screenshot.png");
		play.Click("TweetButton");
		// The second click adds no screenshot line, so only one share is sent.
		play.Click("TweetButton");
		play.Run(1.5f);
		Assert.Equal(new[] { "screenshot " + path }, play.Lines("screenshot"));
		// The count is changed before Ending loads, so Ending shares 3.
		PlayerPrefs.SetInt("clearNum", 3);
		Engine.LoadScene("Ending");
		play.Run(24.2f, 0.1f);
		play.Click("TweetButton");
		play.Run(1.5f);
		PlayerPrefs.SetInt("tutorialState", (int)TUTORIAL.COMPLETE);
		PlayerPrefs.SetString("totalMeow", "1000");
		// The Game share adds totalMeow and totalPoint: 1000 + 234 = 1234, printed with a group
		// separator as "1,234".
		PlayerPrefs.SetString("totalPoint", "234");
		Engine.LoadScene("Game");
		play.Click("TweetButton");
		play.Run(1.5f);
		string share = "plugin com.norlarix.nativeplugin.SNSController.share(currentActivity, \"{0}\", \"#cats #idlegame #Android\", \"http://link.example/share\", \"" + path + "\")";
		Assert.Equal(new[] { string.Format(share, "Game cleared! Clears: 2"), string.Format(share, "Game cleared! Clears: 3"), string.Format(share, "My cats have meowed 1,234 times!") }, play.Lines("plugin com.norlarix.nativeplugin.SNSController"));
	}
}
