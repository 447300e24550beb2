/*
 * Builds every scene in code when Engine.LoadScene calls the builder registered under its name,
 * printing "scene NAME" first. Title, Game and Ending start from Common's camera and audio
 * manager. The helpers below make named objects, wire each UIButton to a target method called by
 * name on click, and set widget anchors that Host.Shown reads to decide visibility. The builder
 * runs before the load's Awake pass, so every field set here is in place for Awake and Start.
 * Objects deactivated here are skipped by that pass.
 */
using UnityEngine;

/// <summary>
/// Builds each scene in code with the objects, tags, children, layout values and inspector fields
/// that the game's scripts look up or are handed. Clips and sprites are named placeholders.
/// </summary>
public static class Scenes {

	public static void Register () {
		Add("Transition", Transition);
		Add("Title", Title);
		Add("Game", Game);
		Add("Ending", Ending);
	}

	static void Add (string name, System.Action build) {
		// The closure keeps name and build for later loads.
		Engine.scenes[name] = () => {
			Engine.Print("scene " + name);
			build();
		};
	}

	static void Transition () {
		Obj("Transition").AddComponent<TransitionController>();
	}

	static void Title () {
		Common();
		GameObject title = Obj("Title");
		title.AddComponent<AudioSource>();
		TitleController titleController = title.AddComponent<TitleController>();
		TweetController tweetController = title.AddComponent<TweetController>();
		GameObject root = Obj("UI Root");
		titleController.labelClearNum = Label(root, "LabelClearNum");
		titleController.endingButton = SpriteButton(root, "EndingButton", titleController, "OnClickEndingButton");
		titleController.fadePrefab = FadePrefab();
		titleController.startAudio = new AudioClip("Start");
		SpriteButton(root, "StartButton", titleController, "OnClickStartButton");
		tweetController.tweetButton = SpriteButton(root, "TweetButton", tweetController, "TweetOnTitle");
	}

	static void Ending () {
		Common();
		GameObject cat = CatObject();
		// A disabled behaviour still gets Awake, but the engine gives it no Start or Update.
		cat.GetComponent<Cat>().enabled = false;
		GameObject fade = Obj("Fade");
		// Here the fade is an object in the scene, not a prefab.
		fade.AddComponent<Renderer>();
		GameObject ending = Obj("Ending");
		EndingController endingController = ending.AddComponent<EndingController>();
		TweetController tweetController = ending.AddComponent<TweetController>();
		GameObject root = Obj("UI Root");
		endingController.fade = fade;
		endingController.label = Label(root, "Label");
		// Alpha 0, so the label starts fully transparent.
		endingController.label.color = new Color(1, 1, 1, 0);
		endingController.meowAudio = new AudioClip("Meow");
		endingController.tweetButton = SpriteButton(root, "TweetButton", tweetController, "TweetOnClear");
		// The end controller and the tweet controller share this one object, which starts
		// inactive.
		endingController.tweetButton.SetActive(false);
		tweetController.tweetButton = endingController.tweetButton;
		SpriteButton(root, "BackToTitleButton", endingController, "OnClickBackToTitle");
	}

	static void Game () {
		Common();
		GameObject controller = Obj("GameController", null, "GameController");
		GameController gameController = controller.AddComponent<GameController>();
		ItemController itemController = controller.AddComponent<ItemController>();
		StatsController statsController = controller.AddComponent<StatsController>();
		TweetController tweetController = controller.AddComponent<TweetController>();
		TutorialController tutorialController = controller.AddComponent<TutorialController>();

		GameObject achievements = Obj("AchievementController", null, "AchievementController");
		AchievementController achievementController = achievements.AddComponent<AchievementController>();
		achievements.AddComponent<MeowAchievementObserver>();
		achievements.AddComponent<ElapsedTimeAchievementObserver>();
		achievements.AddComponent<PlayTimeAchievementObserver>();
		achievements.AddComponent<TouchAchievementObserver>();
		achievements.AddComponent<BallAchievementObserver>();
		achievements.AddComponent<ResetAchievementObserver>();
		achievements.AddComponent<ItemNumAchievementObserver>();
		achievements.AddComponent<ItemLevelAchievementObserver>();

		// Taken out of the scene, the prefab gets no Awake or Update and is not listed by Show.
		// GameController and Ball share it.
		GameObject floatLabel = Engine.Prefab(new GameObject("FloatLabel"));
		floatLabel.AddComponent<TextMesh>();
		floatLabel.AddComponent<FloatLabel>();
		gameController.floatLabelPrefab = floatLabel;
		gameController.fadePrefab = FadePrefab();

		CatObject();
		GameObject ballObject = Obj("Ball", null, "Ball");
		ballObject.transform.position = new Vector3(0, 3, 0);
		// The renderer puts the ball under MoveAndView's OnBecameInvisible check, and the
		// rigidbody moves it by its velocity unless it is kinematic.
		ballObject.AddComponent<Renderer>();
		ballObject.AddComponent<Rigidbody>();
		ballObject.AddComponent<AudioSource>();
		Ball ball = ballObject.AddComponent<Ball>();
		ball.floatLabelPrefab = floatLabel;
		ball.ballSpawnSE = new AudioClip("BallSpawn");
		ball.ballBoundSE = new AudioClip("BallBound");
		ball.ballGetSE = new AudioClip("BallGet");
		// Show prints this child's TextMesh.
		Obj("Label", ballObject).AddComponent<TextMesh>();

		GameObject root = Obj("UI Root");
		gameController.labelPoint = Label(root, "LabelPoint");
		gameController.labelIncrement = Label(root, "LabelIncrement");
		tweetController.tweetButton = Button(root, "TweetButton", tweetController, "TweetOnGame");

		// Bottom anchor at 1 puts the banner wholly above the screen, so Host.Shown hides it and
		// its label until the anchors change.
		GameObject banner = Widget(Obj("AchievementBanner", root), 1f, 1.15f);
		Label(banner, "LabelName");
		achievementController.banner = banner.AddComponent<AchievementBanner>();

		// Anchors 0.3 to 0.5 keep the panel on screen once it is activated. The click target is
		// named as the controller declares it.
		GameObject tutorialPanel = Widget(Button(root, "TutorialPanel", tutorialController, "OnCkickTutorialPanel"), 0.3f, 0.5f);
		Label(tutorialPanel, "Label");
		tutorialPanel.SetActive(false);
		tutorialController.tutorialPanel = tutorialPanel.GetComponent<UIWidget>();

		GameObject menuPanel = Panel(root, "MenuPanel");
		GameObject itemPanel = Panel(root, "ItemPanel");
		GameObject statsPanel = Panel(root, "StatsPanel");
		GameObject controlButtons = Obj("ControlButtons", root);
		// The tutorial gets the row of control buttons.
		tutorialController.controlButtons = controlButtons.transform;
		// Kept for the reset panel.
		ControlButton menuButton = ControlButton(controlButtons, "MenuButton", menuPanel);
		ControlButton(controlButtons, "ItemButton", itemPanel);
		ControlButton(controlButtons, "StatsButton", statsPanel);

		// メニュー
		GameObject menu = Obj("Menu", menuPanel);
		// The controller sits on the panel's own object, so appsController.gameObject below is
		// AppsPanel.
		AppsController appsController = Panel(menuPanel, "AppsPanel").AddComponent<AppsController>();
		GameObject achievementPanel = Panel(menuPanel, "AchievementPanel");
		ResetPanel resetPanel = Panel(menuPanel, "ResetPanel").AddComponent<ResetPanel>();
		Button(menu, "HPButton", gameController, "OnClickHPButton");
		Button(menu, "RankingButton", gameController, "OnCkickRankingButton");
		Button(menu, "BackToTitleButton", gameController, "OnClickBackToTitle");
		Button(menu, "AchievementButton", achievementController, "ShowAchievementPanel");
		Button(menu, "AppsButton", appsController, "ShowAppsPanel");
		Button(menu, "ResetButton", resetPanel, "ShowResetPanel");
		// With no target, the button's click list is empty, and a click reaches only the OnClick
		// message.
		GameObject bgmSwitch = Button(menu, "BGMSwitchButton", null, null);
		Label(bgmSwitch, "LabelBGMName");
		bgmSwitch.AddComponent<BGMSwitchButton>();
		GameObject speaker = Button(menu, "SpeakerButton", null, null);
		Sprite(speaker, "Sprite", "SpeakerOn");
		speaker.AddComponent<SpeakerButton>();

		appsController.menuPanel = menu;
		Button(appsController.gameObject, "HideButton", appsController, "HideAppsPanel").SetActive(false);
		// Two app rows, App1 and App2, each wired to the method ending in its number. A method
		// missing on the target makes EventDelegate.Execute throw MissingMethodException.
		for(int i = 1; i <= 2; i++) {
			GameObject app = Button(appsController.gameObject, "App" + i, appsController, "OnClickAppButton" + i);
			Sprite(app, "Icon", "");
			Label(app, "LabelName");
			Label(app, "LabelCaption");
		}
		Button(appsController.gameObject, "OtherAppsButton", appsController, "OnClickOtherAppsButton");

		achievementController.panel = achievementPanel;
		achievementController.menuPanel = menu;
		Button(achievementPanel, "HideButton", achievementController, "HideAchievementPanel").SetActive(false);
		// The strip is seven panel widths wide. Host.Shown hides only widgets wholly off 0..1, so
		// the strip and all its icons count as shown.
		GameObject icons = Widget(Obj("AchievementPanels", achievementPanel), 0f, 1f, 0f, 7f);
		GameObject description = Obj("Description", achievementPanel);
		Label(description, "LabelName");
		Label(description, "LabelCaption");
		// One icon per achievement, each a button with its own sprite, all sharing the Description
		// label.
		for(int i = 1; i <= AchievementController.NUM_OF_ACHIEVEMENTS; i++) {
			GameObject icon = Button(icons, "Icon" + i, null, null);
			icon.AddComponent<UISprite>();
			icon.AddComponent<AchievementIcon>().label = description.transform;
		}
		achievementController.iconsRoot = icons.transform;
		// Left page button starts hidden, right one shown.
		achievementController.pageButton = PageButton(achievementPanel, "AchievementPageButton", icons);
		Button(achievementPanel, "TweetButton", tweetController, "TweetOnAchievement");

		resetPanel.menuButton = menuButton;
		resetPanel.labelResetBonus = Label(resetPanel.gameObject, "LabelResetBonus");
		resetPanel.meowAudio = new AudioClip("Meow");
		Button(resetPanel.gameObject, "ResetButton", resetPanel, "OnClickReset");
		Button(resetPanel.gameObject, "CancelButton", resetPanel, "HideResetPanel");

		// アイテム
		GameObject itemButtons = Widget(Obj("ItemButtons", itemPanel), 0f, 1f, 0f, 4f);
		// One row per item. Each row has name, count and price labels, a level-up button and a
		// cancel button, both wired to its ItemButton.
		for(int i = 1; i <= ItemController.NUM_OF_ITEMS; i++) {
			GameObject row = Button(itemButtons, "ItemButton" + i, null, null);
			ItemButton itemButton = row.AddComponent<ItemButton>();
			itemButton.buttonSE = new AudioClip("Button");
			itemButton.levelUpSE = new AudioClip("LevelUp");
			Label(row, "LabelItemName");
			Label(row, "LabelNum");
			Label(row, "LabelPrice");
			GameObject level = Button(row, "Button", itemButton, "OnClickLevelUp");
			UISprite levelSprite = level.AddComponent<UISprite>();
			levelSprite.spriteName = "LevelUpButton";
			// With the left anchor at 0, the level-up sprite spans the first 23% of the width.
			levelSprite.rightAnchor.relative = 0.23f;
			Label(level, "Label");
			Button(row, "ButtonCancel", itemButton, "OnClickCancel");
		}
		itemController.buttonsRoot = itemButtons.transform;
		itemController.pageButton = PageButton(itemPanel, "ItemPageButton", itemButtons);

		// 統計
		GameObject statsPages = Widget(Obj("StatsPages", statsPanel), 0f, 1f, 0f, 3f);
		// Current and Previous end with a reset-bonus label and Total with a reset-count label.
		// Each page gets eight labels.
		statsController.current = StatsPanel(statsPages, "Current", "LabelResetBonus");
		statsController.previous = StatsPanel(statsPages, "Previous", "LabelResetBonus");
		// Marks the page that shows the previous run's figures.
		statsController.previous.isPrevious = true;
		statsController.total = StatsPanel(statsPages, "Total", "LabelResetNum");
		statsController.pageButton = PageButton(statsPanel, "StatsPageButton", statsPages);
	}

	// 全シーン共通
	static void Common () {
		// Unity's Camera.main finds the camera tagged MainCamera. MoveAndView uses it for
		// OnBecameInvisible.
		GameObject camera = Obj("Main Camera", null, "MainCamera");
		camera.transform.position = new Vector3(0, 1, -10);
		camera.AddComponent<Camera>();
		GameObject audio = Obj("AudioManager");
		audio.AddComponent<AudioSource>();
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		// Three game tunes, in this order.
		audioManager.gameBGMs = new AudioClip[] { new AudioClip("Easy Jazz"), new AudioClip("Caribbean Isle"), new AudioClip("Happy Place") };
		audioManager.buttonSE = new AudioClip("Button");
	}

	static GameObject CatObject () {
		GameObject cat = Obj("Cat", null, "Cat");
		cat.AddComponent<Animator>();
		cat.AddComponent<AudioSource>();
		Cat component = cat.AddComponent<Cat>();
		component.meowAudio = new AudioClip("Meow");
		component.food = Obj("Food", cat);
		component.pole = Obj("Pole", cat);
		// Food and pole start inactive, so the load's Awake pass skips them.
		component.food.SetActive(false);
		component.pole.SetActive(false);
		return cat;
	}

	static GameObject FadePrefab () {
		GameObject fade = Engine.Prefab(new GameObject("Fade"));
		// Transparent black, so a fade starts clear.
		fade.AddComponent<Renderer>().material.color = new Color(0, 0, 0, 0);
		return fade;
	}

	static GameObject Obj (string name, GameObject parent = null, string tag = null) {
		GameObject go = new GameObject(name);
		// Without a parent the object is a root, and Host.Path is just its name.
		if(parent != null) go.transform.parent = parent.transform;
		if(tag != null) go.tag = tag;
		return go;
	}

	static UILabel Label (GameObject parent, string name) {
		return Obj(name, parent).AddComponent<UILabel>();
	}

	static void Sprite (GameObject parent, string name, string spriteName) {
		Obj(name, parent).AddComponent<UISprite>().spriteName = spriteName;
	}

	static GameObject Button (GameObject parent, string name, MonoBehaviour target, string method) {
		GameObject go = Obj(name, parent);
		UIButton button = go.AddComponent<UIButton>();
		// A null target leaves onClick empty. A target adds one delegate called by method name.
		if(target != null) button.onClick.Add(new EventDelegate(target, method));
		return go;
	}

	static GameObject SpriteButton (GameObject parent, string name, MonoBehaviour target, string method) {
		GameObject go = Button(parent, name, target, method);
		// The sprite takes the button's own name, such as "StartButton".
		go.AddComponent<UISprite>().spriteName = name;
		return go;
	}

	/// <summary>
	/// Sides are given as bottom, top, left, right. Left and right default to the full width, 0 to
	/// 1.
	/// </summary>
	static GameObject Widget (GameObject go, float bottom, float top, float left = 0f, float right = 1f) {
		UIWidget widget = go.AddComponent<UIWidget>();
		widget.bottomAnchor.relative = bottom;
		widget.topAnchor.relative = top;
		widget.leftAnchor.relative = left;
		widget.rightAnchor.relative = right;
		return go;
	}

	// 画面外（下）で待機するスライドパネル
	static GameObject Panel (GameObject parent, string name) {
		// A top anchor of 0 meets Host.Shown's off-screen test, so the panel and all it holds stay
		// hidden until it slides in.
		return Widget(Obj(name, parent), -1f, 0f);
	}

	static ControlButton ControlButton (GameObject parent, string name, GameObject panel) {
		GameObject go = Button(parent, name, null, null);
		Sprite(go, "Background", name);
		// "MenuButton" shows as "Menu".
		Label(go, "Label").text = name.Replace("Button", "");
		ControlButton controlButton = go.AddComponent<ControlButton>();
		controlButton.panel = panel;
		return controlButton;
	}

	static PageButton PageButton (GameObject parent, string name, GameObject strip) {
		GameObject go = Obj(name, parent);
		PageButton pageButton = go.AddComponent<PageButton>();
		pageButton.buttonsRoot = strip.transform;
		// The left button starts inactive, as on the first page. Both buttons call the PageButton
		// by method name.
		Button(go, "LeftButton", pageButton, "OnClickLeftPage").SetActive(false);
		Button(go, "RightButton", pageButton, "OnClickRightPage");
		return pageButton;
	}

	static StatsPanel StatsPanel (GameObject parent, string name, string resetLabel) {
		GameObject go = Obj(name, parent);
		// The reset label comes last, after the seven shared labels.
		foreach(string label in new string[] { "LabelMeow", "LabelElapsedTime", "LabelPlayTime", "LabelTouchNum", "LabelItemNum", "LabelLevelUp", "LabelBallNum", resetLabel }) {
			Label(go, label);
		}
		return go.AddComponent<StatsPanel>();
	}
}
