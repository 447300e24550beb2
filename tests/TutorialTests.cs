/*
 * Walks a fresh save through each tutorial step in Game, checking the saved tutorialState, which
 * control buttons are enabled and what the tutorial panel says. Other tests restart between steps
 * or seed a step, to show that progress is read back from the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests {

	/// <summary>
	/// Enabled state of the menu, item and stats buttons, in that order.
	/// </summary>
	static bool[] Buttons () {
		bool[] on = new bool[3];
		string[] names = { "MenuButton", "ItemButton", "StatsButton" };
		for(int i = 0; i < 3; i++) on[i] = GameObject.Find("UI Root/ControlButtons/" + names[i]).GetComponent<UIButton>().isEnabled;
		return on;
	}

	/// <summary>
	/// The six localized hints that may show once the tutorial is complete.
	/// </summary>
	static string[] hints = System.Linq.Enumerable.Range(0, 6).Select(i => Localize.GetString("HINT_" + i)).ToArray();

	/// <summary>
	/// Null means no tutorial panel is showing.
	/// </summary>
	static string Panel (Play play) {
		return play.Find("TutorialPanel") ? play.Text("TutorialPanel/Label") : null;
	}

	[Fact]
	public void StepsRunInOrderAndEndInHints () {
		Play play = new Play();
		Assert.Equal(new[] { false, false, false }, Buttons());
		Assert.True(Play.Get<Cat>("Cat").isHide);
		// The first panel appears between 2.9 and 3.1 seconds.
		play.Run(2.9f);
		Assert.Null(Panel(play));
		play.Run(0.2f);
		Assert.Equal("Tap the cat!", Panel(play));
		play.Tap("Cat");
		Assert.Null(Panel(play));
		Assert.Equal((int)TUTORIAL.TOUCH2, PlayerPrefs.GetInt("tutorialState"));
		// Each later step shows its panel about a second after the previous one ends.
		play.Run(1.1f);
		Assert.Equal("Each tap gives meows. Tap until you have 10 meows.", Panel(play));
		for(int i = 0; i < 8; i++) play.Tap("Cat");
		Assert.NotNull(Panel(play));
		play.Tap("Cat");
		Assert.Null(Panel(play));
		Assert.Equal((int)TUTORIAL.BUY_ITEM, PlayerPrefs.GetInt("tutorialState"));
		play.Run(1.1f);
		Assert.Equal("Open the item panel and buy an item. Items earn meows every second.", Panel(play));
		// During the buy step only the item button is enabled.
		Assert.Equal(new[] { false, true, false }, Buttons());
		play.Click("ControlButtons/ItemButton");
		play.Click("ItemPanel/ItemButtons/ItemButton1");
		Assert.Null(Panel(play));
		Assert.Equal((int)TUTORIAL.BALL, PlayerPrefs.GetInt("tutorialState"));
		play.Run(3.1f);
		// The ball step closes the item panel and turns every button off.
		Assert.Equal(new[] { false, false, false }, Buttons());
		Assert.Equal(string.Empty, ControlButton.displayedPanel);
		play.Run(1f);
		Assert.Equal("A ball appears now and then. Tap it for a bonus!", Panel(play));
		Assert.False(Play.Get<Renderer>("Ball").enabled);
		play.Run(1f);
		play.Tap("Ball");
		Assert.Equal((int)TUTORIAL.LVUP_ITEM, PlayerPrefs.GetInt("tutorialState"));
		Assert.Equal(new[] { true, true, true }, Buttons());
		Assert.False(Play.Get<Cat>("Cat").isHide);
		play.game.AddPoint(1000);
		play.Click("ControlButtons/ItemButton");
		// One item was bought in the buy step, so eight more leave it at 9 and the ninth buy
		// reaches 10, which opens the level-up step.
		for(int i = 0; i < 8; i++) play.Click("ItemPanel/ItemButtons/ItemButton1");
		Assert.Null(Panel(play));
		play.Click("ItemPanel/ItemButtons/ItemButton1");
		Assert.Equal("With 10 of an item you can level it up. Tap its level button twice.", Panel(play));
		Assert.Equal("ItemPanel", ControlButton.displayedPanel);
		Assert.Equal(new[] { false, false, false }, Buttons());
		play.Click("ItemPanel/ItemButtons/ItemButton1/Button");
		play.Click("ItemPanel/ItemButtons/ItemButton1/Button");
		Assert.Null(Panel(play));
		Assert.Equal((int)TUTORIAL.COMPLETE, PlayerPrefs.GetInt("tutorialState"));
		Assert.Equal(new[] { true, true, true }, Buttons());
		Assert.Equal(0.8f, Play.Get<TutorialController>("GameController").tutorialPanel.topAnchor.relative);
		// Once the tutorial is complete, 60 s pass without a hint; after the item button is
		// clicked a hint shows by 60 s, is hidden within 8 s, and returns by the 120 s mark.
		play.Run(60f, 0.1f);
		Assert.Null(Panel(play));
		play.Click("ControlButtons/ItemButton");
		play.Run(60f, 0.1f);
		Assert.Contains(Panel(play), hints);
		play.Run(8f, 0.1f);
		Assert.Null(Panel(play));
		play.Run(52f, 0.1f);
		Assert.Contains(Panel(play), hints);
		// Clicking the hint panel closes it.
		play.Click("TutorialPanel");
		Assert.Null(Panel(play));
	}

	[Fact]
	public void RestartResumesAtTheSavedStep () {
		Play play = new Play();
		play.Run(3.1f);
		play.Tap("Cat");
		// Restart reloads Game from the save, where the first tap stored TOUCH2.
		play.Restart();
		play.Run(1.1f);
		Assert.Equal("Each tap gives meows. Tap until you have 10 meows.", Panel(play));
		Assert.Equal(new[] { false, false, false }, Buttons());
		// Adding 20 meows lets one tap meet the ten-meow goal.
		play.game.AddPoint(20);
		play.Tap("Cat");
		play.Restart();
		// Right after a restart the panel is hidden; it comes back after about a second.
		Assert.Null(Panel(play));
		play.Run(1.1f);
		Assert.Equal("Open the item panel and buy an item. Items earn meows every second.", Panel(play));
		Assert.Equal(new[] { false, true, false }, Buttons());
		play.Click("ControlButtons/ItemButton");
		play.Click("ItemPanel/ItemButtons/ItemButton1");
		Assert.Equal((int)TUTORIAL.BALL, PlayerPrefs.GetInt("tutorialState"));
	}

	[Fact]
	public void LevelUpStepResumesAndEndsByItselfAfterTenSeconds () {
		// The seed starts the game in the level-up step with 10 of the first item, so the step
		// resumes at once.
		Play play = new Play("Game", () => { PlayerPrefs.SetInt("tutorialState", (int)TUTORIAL.LVUP_ITEM); PlayerPrefs.SetString("item-0", "10"); });
		play.Run(0.5f);
		Assert.Equal("With 10 of an item you can level it up. Tap its level button twice.", Panel(play));
		Assert.Equal("ItemPanel", ControlButton.displayedPanel);
		// At 0.5 + 9.4 = 9.9 s the panel still shows; by 10.1 s it has closed and the tutorial is
		// complete.
		play.Run(9.4f);
		Assert.NotNull(Panel(play));
		play.Run(0.2f);
		Assert.Null(Panel(play));
		Assert.Equal((int)TUTORIAL.COMPLETE, PlayerPrefs.GetInt("tutorialState"));
		Assert.Equal(new[] { true, true, true }, Buttons());
	}
}
