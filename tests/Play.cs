using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens a scene as the host builds it, with a fresh save folder, and drives it with chosen frame
/// times; output holds what the game and the stand-ins print.
/// </summary>
public class Play {
	public StringWriter output = new StringWriter();

	public Play (string scene = "Game", Action seed = null) {
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid()));
		TweetController.isTweetButtonClicked = false;
		TitleController.isButtonClicked = false;
		EndingController.isBackToTitleClicked = false;
		ControlButton.displayedPanel = string.Empty;
		typeof(ControlButton).GetField("isShowing", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		TransitionController.levelName = "Title";
		Engine.quit = false;
		Engine.output = output;
		Scenes.Register();
		if(seed != null) seed();
		Engine.LoadScene(scene);
	}

	/// <summary>
	/// Lets the seconds pass in frames of the given time.
	/// </summary>
	public void Run (float seconds, float frameTime = 1f / 30f) {
		for(int i = (int)Math.Round(seconds / frameTime); i > 0; i--) Engine.Frame(frameTime);
	}

	public void Click (string path) {
		Host.Click("UI Root/" + path);
		Run(0.1f);
	}

	public void Tap (string name) {
		Host.Tap(name);
		Engine.Frame(1f / 30f);
	}

	/// <summary>
	/// Sends the application to the background, ends it and opens the scene again from the saved
	/// data.
	/// </summary>
	public void Restart (string scene = "Game") {
		Engine.Broadcast("OnApplicationPause", true);
		Engine.Quit();
		Engine.quit = false;
		Engine.LoadScene(scene);
	}

	/// <summary>
	/// The printed lines that start with the given text.
	/// </summary>
	public string[] Lines (string start) {
		return output.ToString().Split('\n').Where(l => l.StartsWith(start)).ToArray();
	}

	public string Text (string path) {
		return Find(path).GetComponent<UILabel>().text;
	}

	public GameObject Find (string path) {
		return GameObject.Find("UI Root/" + path);
	}

	public static T Get<T> (string path) where T : Component {
		return GameObject.Find(path).GetComponent<T>();
	}

	public GameController game { get { return Get<GameController>("GameController"); } }

	/// <summary>
	/// A save that has finished the tutorial, so the game opens with every control on.
	/// </summary>
	public static void TutorialDone () {
		PlayerPrefs.SetInt("tutorialState", (int)TUTORIAL.COMPLETE);
	}

	public static void Meows (decimal point) {
		TutorialDone();
		PlayerPrefs.SetString("point", point.ToString());
		PlayerPrefs.SetString("totalPoint", point.ToString());
	}
}
