/*
 * Drives the game scene through Play to check achievements: which taps, purchases, level-ups and
 * resets unlock which indexes, that unlocks survive a restart, how banners show them one after
 * another and report the count when they end, how the panel pages its 243 icons and hides locked
 * names, and that sharing sends the count once.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests {

	/// <summary>
	/// An index counts only when the controller's list says so and the PlayerPrefs key
	/// Achievement-&lt;index&gt; holds 1, so every check also proves the unlock was saved.
	/// </summary>
	static bool Unlocked (int index) {
		return Play.Get<AchievementController>("AchievementController").achievements[index].isUnlocked && PlayerPrefs.GetInt("Achievement-" + index) == 1;
	}

	[Fact]
	public void ObserversUnlockTheirLaddersAndTheUnlocksAreKept () {
		// The setup stores 60 s of play time and a start ten minutes back in PlayerPrefs, both as
		// tick counts.
		Play play = new Play("Game", () => {
			Play.Meows(0);
			PlayerPrefs.SetString("playTime", TimeSpan.FromSeconds(60).Ticks.ToString());
			PlayerPrefs.SetString("gameStartDate", DateTime.Now.AddMinutes(-10).Ticks.ToString());
		});
		play.Tap("Cat");
		Assert.True(Unlocked(0) && Unlocked(27));
		Assert.False(Unlocked(1));
		play.game.AddPoint(99);
		play.Run(0.1f);
		Assert.True(Unlocked(1));
		play.Run(2f);
		Assert.True(Unlocked(20) && Unlocked(12));
		Assert.False(Unlocked(21) || Unlocked(13));
		play.Run(0.2f);
		play.Tap("Ball");
		Assert.True(Unlocked(34));
		play.Click("ControlButtons/ItemButton");
		play.Click("ItemPanel/ItemButtons/ItemButton1");
		Assert.True(Unlocked(49) && Unlocked(67));
		Assert.False(Unlocked(73) || Unlocked(50));
		play.game.AddPoint(1000);
		play.Run(0.1f);
		play.Click("ItemPanel/ItemButtons/ItemButton2");
		Assert.True(Unlocked(73));
		// With the earlier purchase these nine make ten of the first item; the two clicks on its
		// Button then arm and confirm a level-up.
		for(int i = 0; i < 9; i++) play.Click("ItemPanel/ItemButtons/ItemButton1");
		play.Click("ItemPanel/ItemButtons/ItemButton1/Button");
		play.Click("ItemPanel/ItemButtons/ItemButton1/Button");
		Assert.True(Unlocked(59) && Unlocked(163) && Unlocked(68));
		play.game.Reset();
		Assert.True(Unlocked(42));
		play.Restart();
		Assert.True(Unlocked(42) && Unlocked(0));
		// Achievement 0 is already unlocked, so tapping again must show no banner.
		play.Tap("Cat");
		play.Run(1f);
		Assert.Equal("", play.Text("AchievementBanner/LabelName"));
	}

	[Fact]
	public void BannersFollowOneAnotherAndTheCountIsReportedAtTheEnd () {
		Play play = new Play("Game", Play.TutorialDone);
		UIWidget banner = play.Find("AchievementBanner").GetComponent<UIWidget>();
		play.Tap("Cat");
		// One tap unlocks two achievements; the second banner is checked 1.3 s after the first,
		// and the count is not reported while they are queued.
		play.Run(2f);
		Assert.Equal("- First Pet -", play.Text("AchievementBanner/LabelName"));
		Assert.Equal(0.8f, banner.topAnchor.relative, 3);
		play.Run(1.3f);
		Assert.Equal("- First Meow -", play.Text("AchievementBanner/LabelName"));
		Assert.DoesNotContain("CatClicker.Achievements", play.output.ToString());
		// Clicking the banner sends it away: 0.8 s later its top anchor is at 1.15 instead of 0.8,
		// and only then is the count 2 reported.
		play.Click("AchievementBanner");
		play.Run(0.8f);
		Assert.Equal(1.15f, banner.topAnchor.relative, 3);
		Assert.Contains("reportScore(\"com.norlarix.CatClicker.Achievements\", 2)", play.output.ToString());
	}

	[Fact]
	public void PanelPagesIconsAndShowsNamesOfUnlockedOnly () {
		Play play = new Play("Game", () => { Play.TutorialDone(); PlayerPrefs.SetInt("Achievement-2", 1); });
		play.Click("ControlButtons/MenuButton");
		play.Click("MenuPanel/Menu/AchievementButton");
		Assert.Null(play.Find("MenuPanel/Menu"));
		Assert.Contains("reportScore(\"com.norlarix.CatClicker.Achievements\", 1)", play.output.ToString());
		string icons = "MenuPanel/AchievementPanel/AchievementPanels/Icon";
		// Icon names count from 1 while achievement indexes count from 0: Icon3 shows the unlocked
		// achievement 2, Icon2 the locked one before it.
		Assert.Equal("AchievementIcon2", play.Find(icons + "3").GetComponent<UISprite>().spriteName);
		Assert.Equal("AchievementLockedIcon", play.Find(icons + "2").GetComponent<UISprite>().spriteName);
		Assert.Null(play.Find(icons + "41"));
		play.Click(icons + "3");
		Assert.Equal("- A Thousand Meows -", play.Text("MenuPanel/AchievementPanel/Description/LabelName"));
		Assert.Equal("Collect 1,000 meows in total", play.Text("MenuPanel/AchievementPanel/Description/LabelCaption"));
		play.Click(icons + "2");
		Assert.Equal("- ??? -", play.Text("MenuPanel/AchievementPanel/Description/LabelName"));
		Assert.Equal("???", play.Text("MenuPanel/AchievementPanel/Description/LabelCaption"));
		Assert.Equal(Color.white, play.Find(icons + "3").GetComponent<UIButton>().defaultColor);
		Assert.NotEqual(Color.white, play.Find(icons + "2").GetComponent<UIButton>().defaultColor);
		// Forty icons a page: page p shows Icon(40p-39) and no longer Icon(40p-40), so page 7
		// starts at 241 and, holding the last icon 243, has no right button.
		for(int page = 2; page <= 7; page++) {
			play.Click("MenuPanel/AchievementPanel/AchievementPageButton/RightButton");
			play.Run(0.3f);
			Assert.NotNull(play.Find(icons + (page * 40 - 39)));
			Assert.Null(play.Find(icons + (page * 40 - 40)));
		}
		Assert.NotNull(play.Find(icons + "243"));
		Assert.Null(play.Find("MenuPanel/AchievementPanel/AchievementPageButton/RightButton"));
		play.Click("MenuPanel/AchievementPanel/HideButton");
		play.Run(0.3f);
		Assert.Null(play.Find("MenuPanel/AchievementPanel"));
		Assert.NotNull(play.Find("MenuPanel/Menu"));
	}

	[Fact]
	public void EveryAchievementHasItsNameAndFilledCaption () {
		Play play = new Play("Game", Play.TutorialDone);
		play.Run(0.1f);
		AchievementIcon[] icons = Play.Get<AchievementController>("AchievementController").achievements.ToArray();
		// Every name and caption is expected to be filled in, with no % sign or the word
		// ACHIEVEMENT left.
		Assert.All(icons, icon => Assert.DoesNotContain("%", icon.achievementName + icon.caption));
		Assert.All(icons, icon => Assert.DoesNotContain("ACHIEVEMENT", icon.achievementName + icon.caption));
		Assert.Equal(243, icons.Select(icon => icon.achievementName).Distinct().Count());
		Assert.Equal("Own 10 pcs of Cardboard Box", icons[74].caption);
		Assert.Equal("Better Cat Galaxy", icons[238].achievementName);
		Assert.Equal("Raise Cat Galaxy to Lv.2", icons[238].caption);
		Assert.Equal("1 week since the first start", icons[19].caption);
		Assert.Equal("Play for 1 day", icons[26].caption);
	}

	[Fact]
	public void ShareSendsTheCountWithoutAPictureOnce () {
		// With only Achievement-5 preset the text reads 1/243; two clicks and 1.5 s must still
		// give a single share call, its last argument null, and no screenshot.
		Play play = new Play("Game", () => { Play.TutorialDone(); PlayerPrefs.SetInt("Achievement-5", 1); });
		play.Click("ControlButtons/MenuButton");
		play.Click("MenuPanel/Menu/AchievementButton");
		play.Click("MenuPanel/AchievementPanel/TweetButton");
		play.Click("MenuPanel/AchievementPanel/TweetButton");
		play.Run(1.5f);
		string[] shares = play.Lines("plugin com.norlarix.nativeplugin.SNSController.share(");
		Assert.Equal(new[] { "plugin com.norlarix.nativeplugin.SNSController.share(currentActivity, \"I have unlocked 1/243 achievements!\", \"#cats #idlegame #Android\", \"http://link.example/share\", null)" }, shares);
		Assert.DoesNotContain("screenshot", play.output.ToString());
	}
}
