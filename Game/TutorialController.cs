/*
 * Runs a saved, staged tutorial: Awake loads the stage from PlayerPrefs and Start resumes it. Most
 * stages disable the menu, item and stats buttons, close their panels and set the text, then after
 * a delay show the panel. Each stage adds a helper component whose callback reaches one of the
 * public End methods. Most End methods save the next stage and start it, removing the helper where
 * one was added. After the final stage, a coroutine offers a random hint every 60 seconds while no
 * control panel is open.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour {
	
	/// <summary>
	/// Hint keys run from HINT_0 to HINT_5, because the integer overload of Random.Range excludes
	/// its upper bound.
	/// </summary>
	const int NUM_OF_HINTS = 6;	// ヒント数
	const float HINT_INTERVAL = 60;	// ヒントの表示間隔（秒）
	const float HINT_DISPLAY_TIME = 8;	// ヒントの表示時間

	public Transform controlButtons;	// コントロールボタンルート
	public UIWidget tutorialPanel;	// チュートリアルパネル
	UILabel tutorialLabel;	// チュートリアルラベル

	UIButton buttonMenu;
	UIButton buttonItem;
	UIButton buttonStats;

	Cat cat;	// キャット
	Ball ball;	// ボール

	/// <summary>
	/// Saved under the PlayerPrefs key tutorialState as each stage finishes, so a relaunch resumes
	/// at the stage that was reached.
	/// </summary>
	TUTORIAL tutorialState;

	// Use this for initialization
	void Awake () {
		// GetInt returns 0 when nothing is saved, and that value is cast to TUTORIAL as it is.
		tutorialState = (TUTORIAL)PlayerPrefs.GetInt("tutorialState");

		tutorialLabel = tutorialPanel.transform.FindChild("Label").GetComponent<UILabel>();

		buttonMenu = controlButtons.FindChild("MenuButton").GetComponent<UIButton>();
		buttonItem = controlButtons.FindChild("ItemButton").GetComponent<UIButton>();
		buttonStats = controlButtons.FindChild("StatsButton").GetComponent<UIButton>();

		cat = GameObject.FindGameObjectWithTag("Cat").GetComponent<Cat>();
		ball = GameObject.FindGameObjectWithTag("Ball").GetComponent<Ball>();
	}

	void Start () {
		Tutorial();
	}

	// チュートリアルパネルクリック
	public void OnCkickTutorialPanel () {
		// A click dismisses the panel only after the tutorial is complete, which is when it shows
		// hints.
		if(tutorialState == TUTORIAL.COMPLETE) {
			HideTutorialPanel();
		}
	}

	// チュートリアル１終了
	public void TutorialTouch1End () {
		// The TOUCH1 helper stays on the cat, and TutorialTouch2_2 reuses it.
		cat.isHide = true;
		HideTutorialPanel();
		tutorialState = TUTORIAL.TOUCH2;
		PlayerPrefs.SetInt("tutorialState", (int)tutorialState);
		TutorialTouch2_1();
	}
	
	// チュートリアル２終了
	public void TutorialTouch2End () {
		cat.isHide = true;
		TutorialTouch tutorialTouch = cat.GetComponent<TutorialTouch>();
		// A missing component converts to false, so Destroy runs only when a helper is found.
		if(tutorialTouch) {
			Destroy(tutorialTouch);
		}
		HideTutorialPanel();
		tutorialState = TUTORIAL.BUY_ITEM;
		PlayerPrefs.SetInt("tutorialState", (int)tutorialState);
		TutorialBuyItem_1();
	}
	
	// アイテム購入終了
	public void TutorialBuyItemEnd () {
		// The item button stays off through the 3-second wait before the ball stage starts.
		buttonItem.isEnabled = false;
		TutorialBuyItem tutorialBuyItem = GetComponent<TutorialBuyItem>();
		if(tutorialBuyItem) {
			Destroy(tutorialBuyItem);
		}
		HideTutorialPanel();
		tutorialState = TUTORIAL.BALL;
		PlayerPrefs.SetInt("tutorialState", (int)tutorialState);
		Invoke("TutorialBall_1", 3.0f);
	}
	
	// ボール取得終了
	public void TutorialBallEnd () {
		TutorialBall tutorialBall = ball.GetComponent<TutorialBall>();
		if(tutorialBall) {
			Destroy(tutorialBall);
		}
		HideTutorialPanel();
		tutorialState = TUTORIAL.LVUP_ITEM;
		PlayerPrefs.SetInt("tutorialState", (int)tutorialState);
		// The buttons and the cat come back here. The level-up stage then starts without a panel,
		// and its helper waits until a level-up is possible.
		buttonMenu.isEnabled = true;
		buttonItem.isEnabled = true;
		buttonStats.isEnabled = true;
		cat.isHide = false;
		TutorialLvupItem1();
	}

	// アイテムレベルアップ終了（１回）
	public void TutorialLvupItem1End () {
		// Called by TutorialLvupItem once a level-up is possible; it shows the instructions but
		// saves no new stage.
		TutorialLvupItem2();
	}
	
	// アイテムレベルアップ終了
	public void TutorialLvupItem2End () {
		TutorialLvupItem tutorialLvupItem = GetComponent<TutorialLvupItem>();
		if(tutorialLvupItem) {
			Destroy(tutorialLvupItem);
		}
		HideTutorialPanel();
		// COMPLETE is saved here, so later launches go straight to hints.
		tutorialState = TUTORIAL.COMPLETE;
		PlayerPrefs.SetInt("tutorialState", (int)tutorialState);
		buttonMenu.isEnabled = true;
		buttonItem.isEnabled = true;
		buttonStats.isEnabled = true;
		StartHint();
	}

	// チュートリアル振り分け
	void Tutorial () {
		// A state not listed here starts nothing.
		switch(tutorialState) {
		case TUTORIAL.COMPLETE:
			StartHint();
			break;
			
		case TUTORIAL.TOUCH1:
			TutorialTouch1_1();
			break;
			
		case TUTORIAL.TOUCH2:
			TutorialTouch2_1();
			break;
			
		case TUTORIAL.BUY_ITEM:
			TutorialBuyItem_1();
			break;

		case TUTORIAL.BALL:
			TutorialBall_1();
			break;
			
		case TUTORIAL.LVUP_ITEM:
			TutorialLvupItem1();
			break;
		}
	}

	// チュートリアル１−１
	void TutorialTouch1_1 () {
		DisableControlButtons();
		cat.isHide = true;
		ball.SetHide(true);
		tutorialLabel.text = Localize.GetString("TUTORIAL_TOUCH1");
		// The first touch step waits 3 seconds before showing its panel; the touch-2, buy and ball
		// steps wait 1 second.
		Invoke("TutorialTouch1_2", 3.0f);
	}
	
	// チュートリアル１−２
	void TutorialTouch1_2 () {
		ShowTutorialPanel();
		// The helper goes on the cat, so its OnMouseDown fires when the cat is pressed.
		TutorialTouch tutorialTouch = cat.gameObject.AddComponent<TutorialTouch>();
		tutorialTouch.tutorialController = this;
		tutorialTouch.tutorialState = TUTORIAL.TOUCH1;
		cat.isHide = false;
	}
	
	// チュートリアル２−１
	void TutorialTouch2_1 () {
		DisableControlButtons();
		cat.isHide = true;
		ball.SetHide(true);
		tutorialLabel.text = Localize.GetString("TUTORIAL_TOUCH2");
		Invoke("TutorialTouch2_2", 1.0f);
	}
	
	// チュートリアル２−２
	void TutorialTouch2_2 () {
		ShowTutorialPanel();
		// Reuses the helper left over from TOUCH1, or adds one when a saved game resumes directly
		// at TOUCH2.
		TutorialTouch tutorialTouch = cat.GetComponent<TutorialTouch>();
		if(!tutorialTouch) {
			tutorialTouch = cat.gameObject.AddComponent<TutorialTouch>();
			tutorialTouch.tutorialController = this;
		}
		tutorialTouch.tutorialState = TUTORIAL.TOUCH2;
		cat.isHide = false;
	}

	// チュートリアル３−１
	void TutorialBuyItem_1 () {
		DisableControlButtons();
		cat.isHide = true;
		ball.SetHide(true);
		tutorialLabel.text = Localize.GetString("TUTORIAL_BUY_ITEM");
		Invoke("TutorialBuyItem_2", 1.0f);
	}
	
	// チュートリアル３−２
	void TutorialBuyItem_2 () {
		ShowTutorialPanel();
		TutorialBuyItem tutorialBuyItem = gameObject.AddComponent<TutorialBuyItem>();
		tutorialBuyItem.tutorialController = this;
		tutorialBuyItem.buttonItem = buttonItem;
		tutorialBuyItem.controlButton = buttonItem.GetComponent<ControlButton>();
		// Only the item button is turned back on; menu and stats stay disabled.
		buttonItem.isEnabled = true;
		cat.isHide = false;
	}

	// チュートリアル３
	void TutorialBall_1 () {
		DisableControlButtons();
		cat.isHide = true;
		tutorialLabel.text = Localize.GetString("TUTORIAL_BALL");
		Invoke("TutorialBall_2", 1.0f);
	}

	// チュートリアル３
	void TutorialBall_2 () {
		ShowTutorialPanel();
		TutorialBall tutorialBall = ball.gameObject.AddComponent<TutorialBall>();
		tutorialBall.tutorialController = this;
		ball.TutorialSpawn();
		ball.SetHide(false);
	}

	// チュートリアル４−１
	void TutorialLvupItem1 () {
		TutorialLvupItem tutorialLvupItem = gameObject.AddComponent<TutorialLvupItem>();
		tutorialLvupItem.tutorialController = this;
	}

	// チュートリアル４−２
	void TutorialLvupItem2 () {
		// Locks all three buttons and opens the item panel if it is closed, leaving only the
		// panel's contents to act on.
		buttonMenu.isEnabled = false;
		buttonItem.isEnabled = false;
		buttonStats.isEnabled = false;
		ControlButton controlItem = buttonItem.GetComponent<ControlButton>();
		if(!controlItem.isDisplay) {
			controlItem.OnClick();
		}
		tutorialLabel.text = Localize.GetString("TUTORIAL_LVUP_ITEM");
		ShowTutorialPanel();
	}

	// コントロールボタンを無効にする
	void DisableControlButtons () {
		buttonMenu.isEnabled = false;
		buttonItem.isEnabled = false;
		buttonStats.isEnabled = false;
		// Open panels are closed through ControlButton.OnClick, which slides them away; closed
		// ones are left as they are.
		ControlButton controlMenu = buttonMenu.GetComponent<ControlButton>();
		if(controlMenu.isDisplay) {
			controlMenu.OnClick();
		}
		ControlButton controlItem = buttonItem.GetComponent<ControlButton>();
		if(controlItem.isDisplay) {
			controlItem.OnClick();
		}
		ControlButton controlStats = buttonStats.GetComponent<ControlButton>();
		if(controlStats.isDisplay) {
			controlStats.OnClick();
		}
	}

	// ヒントを開始する
	void StartHint () {
		// Turns the tutorial panel into a left-pivot strip between relative anchors 0.65 and 0.8
		// for hints.
		tutorialLabel.pivot = UIWidget.Pivot.Left;
		UIWidget widget = tutorialPanel.GetComponent<UIWidget>();
		widget.topAnchor.relative = 0.8f;
		widget.bottomAnchor.relative = 0.65f;
		StartCoroutine(Hint());
	}

	// ヒント
	IEnumerator Hint () {

		while(true) {
			// After each 60-second wait, a hint is skipped, not delayed, while any ControlButton
			// panel is open.
			yield return new WaitForSeconds(HINT_INTERVAL);
			if(ControlButton.displayedPanel == string.Empty) {
				int num = Random.Range(0, NUM_OF_HINTS);
				tutorialLabel.text = Localize.GetString("HINT_" + num);
				ShowTutorialPanel();
				// Hides after 8 seconds, well before the next 60-second check.
				Invoke("HideTutorialPanel", HINT_DISPLAY_TIME);
			}
		}
	}

	// チュートリアルパネル表示
	void ShowTutorialPanel () {
		tutorialPanel.gameObject.SetActive(true);
	}

	// チュートリアルパネル非表示
	void HideTutorialPanel () {
		tutorialPanel.gameObject.SetActive(false);
	}
	
}
