using UnityEngine;
using Xunit;

public class GameTests {

	[Fact]
	public void TapOnCatAddsAMeowAndShowsIt () {
		Play play = new Play("Game", Play.TutorialDone);
		play.Run(0.5f);
		play.Tap("Cat");
		Assert.Equal(1m, play.game.point);
		Assert.Equal("1 meows", play.Text("LabelPoint"));
	}
}
