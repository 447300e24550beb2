/*
 * Plays the game scene through Play and checks the main loop: taps and bought items earning meows,
 * the shop's prices, reveals, pages and two-click level-ups, the ball's bonus or power-up, the
 * stats pages, the reset bonus, menu links, music and mute settings, saving by time and on pause
 * with credit for time away, and the way back to the title. Setup lambdas preset PlayerPrefs
 * values such as item counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {

	[Fact]
	public void TapOnCatAddsAMeowShowsItAndCountsTheTouch () {
		Play play = new Play("Game", Play.TutorialDone);
		play.Run(0.5f);
		// The mouse position is set and OnMouseDown sent straight to the cat, then a single 1/30 s
		// frame runs, so the checks see exactly one tap.
		Input.mousePosition = new Vector3(40, 400, 0);
		GameObject.Find("Cat").SendMessage("OnMouseDown");
		Vector3 spawn = GameObject.Find("FloatLabel(Clone)").transform.position;
		Engine.Frame(1f / 30f);
		Assert.Equal(1m, play.game.point);
		Assert.Equal("1 meows", play.Text("LabelPoint"));
		Assert.Equal("+ 1", GameObject.Find("FloatLabel(Clone)").GetComponent<TextMesh>().text);
		Assert.Equal(1m, Play.Get<StatsController>("GameController").current.touchNum);
		// Over the next 1.4 s the float label rises 2.5 units with no sideways drift, and 0.2 s
		// later it is gone.
		play.Run(1.4f);
		Vector3 risen = GameObject.Find("FloatLabel(Clone)").transform.position;
		Assert.Equal(spawn.x, risen.x, 3);
		Assert.Equal(spawn.y + 2.5f, risen.y, 3);
		play.Run(0.2f);
		Assert.Null(GameObject.Find("FloatLabel(Clone)"));
	}

	[Fact]
	public void CatMovesByItself () {
		Play play = new Play("Game", Play.TutorialDone);
		Animator animator = Play.Get<Animator>("Cat");
		string[] moves = { "isCry", "isSit", "isWalk", "isRun", "isEat", "isPlay", "isWash", "isPole" };
		bool moved = false;
		// Up to 60 runs of 0.1 s give the cat 6 s to set any of these animator bools.
		for(int i = 0; i < 60 && !moved; i++) {
			play.Run(0.1f);
			moved = moves.Any(animator.GetBool);
		}
		Assert.True(moved);
	}

	[Fact]
	public void TapGivesHalfTheRate () {
		// Five of the second item at 2 each give 10 meows/sec; a tap adds half of that, 5, and the
		// range leaves room for what the frames earn.
		Play play = new Play("Game", () => { Play.Meows(0); PlayerPrefs.SetString("item-1", "5"); });
		play.Tap("Cat");
		Assert.Equal("10 meows / sec", play.Text("LabelIncrement"));
		Assert.InRange(play.game.point, 5m, 5.5m);
	}

	[Fact]
	public void BoughtItemEarnsEverySecond () {
		// The first item costs 10, so the preset meows buy exactly one, giving 1 meow/sec; after 3
		// s the point is about 3, the range allowing for frame steps.
		Play play = new Play("Game", () => Play.Meows(10));
		play.Click("ControlButtons/ItemButton");
		play.Run(0.3f);
		play.Click("ItemPanel/ItemButtons/ItemButton1");
		Assert.Equal("1 meows / sec", play.Text("LabelIncrement"));
		play.Run(3f);
		Assert.InRange(play.game.point, 2.9m, 3.2m);
		Assert.Equal("3 meows", play.Text("LabelPoint"));
	}

	[Fact]
	public void ShopSellsRevealsAndPages () {
		Play play = new Play("Game", () => Play.Meows(10));
		play.Click("ControlButtons/ItemButton");
		play.Run(0.3f);
		// A purchase raises the price, 10 to 11 for the first item, and reveals the next item
		// while the one after stays ???; buying the second reveals the third at 500.
		Assert.Equal("Paper Bag(1 meows / sec)", play.Text("ItemPanel/ItemButtons/ItemButton1/LabelItemName"));
		Assert.Equal("10 meows", play.Text("ItemPanel/ItemButtons/ItemButton1/LabelPrice"));
		Assert.Equal("???(??? meows / sec)", play.Text("ItemPanel/ItemButtons/ItemButton3/LabelItemName"));
		play.Click("ItemPanel/ItemButtons/ItemButton1");
		Assert.True(play.game.point < 1m);
		Assert.Equal("x 1 pcs", play.Text("ItemPanel/ItemButtons/ItemButton1/LabelNum"));
		Assert.Equal("11 meows", play.Text("ItemPanel/ItemButtons/ItemButton1/LabelPrice"));
		Assert.Equal("Cardboard Box(2 meows / sec)", play.Text("ItemPanel/ItemButtons/ItemButton2/LabelItemName"));
		Assert.Equal("??? meows", play.Text("ItemPanel/ItemButtons/ItemButton3/LabelPrice"));
		play.game.AddPoint(100m);
		play.Run(0.1f);
		play.Click("ItemPanel/ItemButtons/ItemButton2");
		Assert.True(play.game.point < 2m);
		Assert.Equal("Cat Toy(4 meows / sec)", play.Text("ItemPanel/ItemButtons/ItemButton3/LabelItemName"));
		Assert.Equal("500 meows", play.Text("ItemPanel/ItemButtons/ItemButton3/LabelPrice"));
		Assert.Equal("??? meows", play.Text("ItemPanel/ItemButtons/ItemButton4/LabelPrice"));
		Assert.Null(play.Find("ItemPanel/ItemPageButton/LeftButton"));
		// Four buttons a page: page p shows ItemButton(4p) and no longer ItemButton(4p-4); page 4
		// is the last, so there the right button is gone and the left one shown.
		for(int page = 2; page <= 4; page++) {
			play.Click("ItemPanel/ItemPageButton/RightButton");
			play.Run(0.3f);
			Assert.NotNull(play.Find("ItemPanel/ItemButtons/ItemButton" + (page * 4)));
			Assert.Null(play.Find("ItemPanel/ItemButtons/ItemButton" + (page * 4 - 4)));
		}
		Assert.Null(play.Find("ItemPanel/ItemPageButton/RightButton"));
		Assert.NotNull(play.Find("ItemPanel/ItemPageButton/LeftButton"));
	}

	[Fact]
	public void LevelUpArmsThenConfirmsAndDoublesTheItem () {
		// Ten of the first item at 1 each plus five of the second at 2 each give 20 meows/sec.
		Play play = new Play("Game", () => { Play.Meows(1000); PlayerPrefs.SetString("item-0", "10"); PlayerPrefs.SetString("item-1", "5"); });
		Assert.Equal("20 meows / sec", play.Text("LabelIncrement"));
		play.Click("ControlButtons/ItemButton");
		// The first click arms the level-up and shows its price of 40; cancel restores Lv.1, and
		// two clicks arm and confirm it. Lv.2 doubles the first item's 10 to 20, so the rate goes
		// from 20 to 30.
		play.Click("ItemPanel/ItemButtons/ItemButton1/Button");
		Assert.Equal("40 meows", play.Text("ItemPanel/ItemButtons/ItemButton1/Button/Label"));
		play.Click("ItemPanel/ItemButtons/ItemButton1/ButtonCancel");
		Assert.Equal("Lv.1", play.Text("ItemPanel/ItemButtons/ItemButton1/Button/Label"));
		Assert.Null(play.Find("ItemPanel/ItemButtons/ItemButton1/ButtonCancel"));
		play.Click("ItemPanel/ItemButtons/ItemButton1/Button");
		play.Click("ItemPanel/ItemButtons/ItemButton1/Button");
		Assert.Equal("Lv.2", play.Text("ItemPanel/ItemButtons/ItemButton1/Button/Label"));
		Assert.Equal("30 meows / sec", play.Text("LabelIncrement"));
		decimal point = play.game.point;
		// Two clicks on the second item's Button leave it at level 1 while the point only grows,
		// so nothing was spent.
		play.Click("ItemPanel/ItemButtons/ItemButton2/Button");
		play.Click("ItemPanel/ItemButtons/ItemButton2/Button");
		Assert.Equal(1, play.Find("ItemPanel/ItemButtons/ItemButton2").GetComponent<ItemButton>().level);
		Assert.True(play.game.point > point);
	}

	/// <summary>
	/// Writes a private instance field of the ball by reflection, so the test fixes its kind and
	/// pow instead of taking whichever was shown.
	/// </summary>
	static void SetBall (string field, object value) {
		typeof(Ball).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Play.Get<Ball>("Ball"), value);
	}

	[Fact]
	public void BallGivesBonusOrPowerUpAndLeavesWhenNotTaken () {
		Play play = new Play("Game", () => { Play.Meows(0); PlayerPrefs.SetString("item-1", "5"); });
		play.Run(0.2f);
		Assert.True(Play.Get<Renderer>("Ball").enabled);
		Assert.Matches("^(Bonus|Pow\nx[0-9.]+)$", Play.Get<TextMesh>("Ball/Label").text);
		// A forced bonus with pow 2 adds about 100 meows, shown on a float label, and hides the
		// ball's renderer.
		SetBall("kind", BONUS_KIND.BONUS);
		SetBall("pow", 2f);
		play.Tap("Ball");
		Assert.InRange(play.game.point, 100m, 103m);
		Assert.Equal("+ 100 meows", GameObject.Find("FloatLabel(Clone)").GetComponent<TextMesh>().text);
		Assert.False(Play.Get<Renderer>("Ball").enabled);
		play.Run(10f, 0.1f);
		// A forced power-up with pow 3 triples the rate from 10 to 30 and turns the label yellow;
		// within 30 s it is back to 10 in white.
		SetBall("kind", BONUS_KIND.POW);
		SetBall("pow", 3f);
		play.Tap("Ball");
		Assert.Equal("30 meows / sec", play.Text("LabelIncrement"));
		Assert.Equal(Color.yellow, play.Find("LabelIncrement").GetComponent<UILabel>().color);
		play.Run(30f, 0.1f);
		Assert.Equal("10 meows / sec", play.Text("LabelIncrement"));
		Assert.Equal(Color.white, play.Find("LabelIncrement").GetComponent<UILabel>().color);
		play.Run(21f, 0.1f);
		Assert.True(Play.Get<Renderer>("Ball").enabled);
		play.Run(1.5f, 0.1f);
		play.Tap("Ball");
		Assert.Contains("hidden Ball", play.output.ToString());
		play.Run(40f, 0.1f);
		Assert.True(Play.Get<Renderer>("Ball").enabled);
	}

	[Fact]
	public void StatsShowThreeRunsAndTick () {
		// Previous and total touches are preset to 7, so one tap makes the current run 1 and the
		// total 8.
		Play play = new Play("Game", () => { Play.Meows(0); PlayerPrefs.SetString("previousTouchNum", "7"); PlayerPrefs.SetString("totalTouchNum", "7"); });
		play.Tap("Cat");
		play.Click("ControlButtons/StatsButton");
		Assert.Equal("1 times", play.Text("StatsPanel/StatsPages/Current/LabelTouchNum"));
		Assert.Equal("7 times", play.Text("StatsPanel/StatsPages/Previous/LabelTouchNum"));
		Assert.Equal("8 times", play.Text("StatsPanel/StatsPages/Total/LabelTouchNum"));
		Assert.Equal("1", play.Text("StatsPanel/StatsPages/Total/LabelMeow"));
		string time = play.Text("StatsPanel/StatsPages/Current/LabelPlayTime");
		play.Run(2f);
		Assert.NotEqual(time, play.Text("StatsPanel/StatsPages/Current/LabelPlayTime"));
		// Pages count from 0, so one right click gives page 1; closing the panel with its control
		// button puts the page back to 0 and hides the pages.
		play.Click("StatsPanel/StatsPageButton/RightButton");
		play.Run(0.3f);
		Assert.Equal(1, play.Find("StatsPanel/StatsPageButton").GetComponent<PageButton>().page);
		play.Click("ControlButtons/StatsButton");
		play.Run(0.3f);
		Assert.Equal(0, Play.Get<StatsController>("GameController").pageButton.page);
		Assert.Null(play.Find("StatsPanel/StatsPages/Current"));
	}

	[Fact]
	public void ResetTurnsTotalMeowsIntoBonus () {
		// With 10^21 meows preset the reset panel offers a 1000 % bonus; confirming sets the bonus
		// to 1000, clears meows and items, counts one reset and keeps the previous total.
		Play play = new Play("Game", () => { Play.Meows(1000000000000000000000m); PlayerPrefs.SetString("item-0", "3"); });
		play.Click("ControlButtons/MenuButton");
		play.Run(0.3f);
		play.Click("MenuPanel/Menu/ResetButton");
		Assert.Equal("+ 1000 %", play.Text("MenuPanel/ResetPanel/LabelResetBonus"));
		play.Click("MenuPanel/ResetPanel/ResetButton");
		play.Run(0.3f);
		Assert.Equal(1000m, play.game.bonus);
		Assert.Equal(0m, play.game.point);
		Assert.Equal(0m, Play.Get<ItemController>("GameController").GetItemNum());
		Assert.Equal("1", PlayerPrefs.GetString("resetNum"));
		Assert.StartsWith("1000000000000000000001", PlayerPrefs.GetString("previousMeow"));
		Assert.Equal(string.Empty, ControlButton.displayedPanel);
		Assert.Null(play.Find("MenuPanel/ResetPanel"));
		// With no meows left, buying the first item fails and the point stays 0.
		play.Click("ControlButtons/ItemButton");
		play.Click("ItemPanel/ItemButtons/ItemButton1");
		Assert.Equal(0m, play.game.point);
	}

	[Fact]
	public void MenuOpensPagesLeaderboardAndApps () {
		Play play = new Play("Game", Play.TutorialDone);
		// The HPButton clicks made while the menu is not shown, the first and the last, are
		// expected as two hidden lines, so only the middle one opens the page; opening the item
		// panel makes it the displayed panel instead of the menu.
		play.Click("MenuPanel/Menu/HPButton");
		play.Click("ControlButtons/MenuButton");
		play.Click("MenuPanel/Menu/HPButton");
		play.Click("MenuPanel/Menu/RankingButton");
		play.Click("MenuPanel/Menu/AppsButton");
		Assert.Null(play.Find("MenuPanel/Menu"));
		Assert.Equal("Joyful Words", play.Text("MenuPanel/AppsPanel/App1/LabelName"));
		Assert.Equal("Kick the ball as far as you can.", play.Text("MenuPanel/AppsPanel/App2/LabelCaption"));
		play.Click("MenuPanel/AppsPanel/App2");
		play.Click("MenuPanel/AppsPanel/OtherAppsButton");
		play.Click("MenuPanel/AppsPanel/HideButton");
		play.Run(0.3f);
		Assert.Null(play.Find("MenuPanel/AppsPanel"));
		Assert.NotNull(play.Find("MenuPanel/Menu"));
		play.Click("ControlButtons/ItemButton");
		play.Run(0.3f);
		play.Click("MenuPanel/Menu/HPButton");
		Assert.Equal(2, play.Lines("hidden UI Root/MenuPanel/Menu/HPButton").Length);
		Assert.Equal("ItemPanel", ControlButton.displayedPanel);
		string[] lines = play.output.ToString().Split('\n').Where(l => l.StartsWith("open") || l.StartsWith("plugin")).ToArray();
		Assert.Equal(new[] { "open http://norlaRix.example/", "plugin com.norlarix.nativeplugin.ScoreCenterController.showLeaderBoard(\"com.norlarix.CatClicker.Achievements\")",
			"open http://play.google.com/store/apps/details?id=com.norlarix.KickFarAway", "open https://play.google.com/store/apps/developer?id=garbezo" }, lines);
	}

	[Fact]
	public void MusicAndMuteCycleAndSurviveARestart () {
		Play play = new Play("Game", Play.TutorialDone);
		play.Click("ControlButtons/MenuButton");
		// The music switch cycles four entries, one of them No music, and the fifth click comes
		// back to the first.
		string[] names = { "Caribbean Isle", "Happy Place", "No music", "Easy Jazz", "Caribbean Isle" };
		foreach(string name in names) {
			play.Click("MenuPanel/Menu/BGMSwitchButton");
			Assert.Equal(name, play.Text("MenuPanel/Menu/BGMSwitchButton/LabelBGMName"));
		}
		play.Click("MenuPanel/Menu/SpeakerButton");
		Assert.Equal("SpeakerOff", play.Find("MenuPanel/Menu/SpeakerButton/Sprite").GetComponent<UISprite>().spriteName);
		// After Restart the music choice and the muted speaker both stay, and the AudioManager
		// source is muted.
		play.Restart();
		Assert.Equal("Caribbean Isle", play.Text("MenuPanel/Menu/BGMSwitchButton/LabelBGMName"));
		Assert.Equal("SpeakerOff", play.Find("MenuPanel/Menu/SpeakerButton/Sprite").GetComponent<UISprite>().spriteName);
		Assert.True(Play.Get<AudioSource>("AudioManager").mute);
	}

	[Fact]
	public void SavesEveryFiveSecondsAndOnPauseAndCreditsTimeAway () {
		Play play = new Play("Game", () => { Play.Meows(0); PlayerPrefs.SetString("item-1", "5"); });
		string file = System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		// At 10 meows/sec the save after 5 s holds a point around 50, which the prefix matches.
		play.Run(5.1f);
		Assert.Contains("\"point\":\"5", System.IO.File.ReadAllText(file));
		// A power-up from SetPow(3) is gone once the game pauses, leaving the rate at 10, and the
		// pause reports both scores.
		play.game.SetPow(3);
		Engine.Broadcast("OnApplicationPause", true);
		Assert.Equal("10 meows / sec", play.Text("LabelIncrement"));
		Assert.Contains("reportScore(\"com.norlarix.CatClicker.Clears\", 0)", play.output.ToString());
		Assert.Contains("reportScore(\"com.norlarix.CatClicker.Achievements\"", play.output.ToString());
		decimal point = play.game.point;
		// pauseTime is moved 100 s back before resuming, so 100 s at 10 meows/sec credits about
		// 1000.
		PlayerPrefs.SetString("pauseTime", (System.DateTime.Now.Ticks - 100 * System.TimeSpan.TicksPerSecond).ToString());
		Engine.Broadcast("OnApplicationPause", false);
		Assert.InRange(play.game.point - point, 999m, 1001m);
	}

	[Fact]
	public void BackToTitleSavesAndGoesThroughTransition () {
		// Seven preset meows plus one tap make 8; the title is reached through the Transition
		// scene, and loading Game again shows the 8 were saved.
		Play play = new Play("Game", () => Play.Meows(7));
		play.Tap("Cat");
		play.Click("ControlButtons/MenuButton");
		play.Click("MenuPanel/Menu/BackToTitleButton");
		play.Run(0.2f);
		Assert.Equal("Title", Engine.sceneName);
		Assert.EndsWith("scene Transition\nscene Title", string.Join("\n", play.Lines("scene")));
		Engine.LoadScene("Game");
		Assert.Equal(8m, play.game.point);
		// Escape held for one frame of the game scene starts the way out through the Transition
		// scene.
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame(0.1f);
		Assert.Equal("Transition", Engine.sceneName);
	}
}
