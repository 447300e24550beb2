/*
 * Pages a row of buttons by sliding its widget's left and right anchors one relative unit per step
 * with an iTween tween, keeping the width fixed. An arrow is hidden when its step reaches an end
 * and shown again after a slide if more content lies that way. The game controller gets OnPageMove
 * when a move starts and OnPageMoved when it ends. The component stays disabled during the slide
 * so extra clicks are dropped.
 */
using UnityEngine;
using System.Collections;

public class PageButton : MonoBehaviour {

	public Transform buttonsRoot;	// ボタンルート
	[HideInInspector] public int page;	// 現在のページ番号

	GameController gameController;	// ゲームコントローラ
	UIWidget widget;	// ページ移動対象のウィジット
	GameObject leftButton;	// 左ボタンゲームオブジェクト
	GameObject rightButton;	// 右ボタンゲームオブジェクト
	float width;	// ページ移動先の横幅（全体ページの左右幅を1とした数値）

	void Awake () {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		widget = buttonsRoot.GetComponent<UIWidget>();
		leftButton = transform.FindChild("LeftButton").gameObject;
		rightButton = transform.FindChild("RightButton").gameObject;
	}

	void Start () {
		// Read in Start, after Awake has cached the widget, from its initial anchors; ResetPage
		// and PageMoving depend on it.
		width = widget.rightAnchor.relative - widget.leftAnchor.relative;
	}

	/// <summary>
	/// ページをリセット
	/// </summary>
	public void ResetPage () {
		widget.leftAnchor.relative = 0;
		widget.rightAnchor.relative = width;
		leftButton.SetActive(false);
		rightButton.SetActive(true);
		page = 0;
		gameController.SendMessage("OnPageMove", widget.name);
	}

	/// <summary>
	/// 左ページボタンクリック
	/// </summary>
	public void OnClickLeftPage () {
		// A left anchor of -1 or more means this step reaches the first page; for example, -1
		// moves to 0, so the arrow hides now.
		if(widget.leftAnchor.relative >= - 1.0f) {
			leftButton.SetActive(false);
		}
		MovePage(1);
	}

	/// <summary>
	/// 右ページボタンクリック
	/// </summary>
	public void OnClickRightPage () {
		// A right anchor of 2 or less means this step ends at 1 or less, which is the last page.
		if(widget.rightAnchor.relative <= 2.0f) {
			rightButton.SetActive(false);
		}
		MovePage(-1);
	}

	/// <summary>
	/// ページ移動
	/// </summary>
	/// <param name="movement">移動方向</param>
	void MovePage (int movement) {
		if(!enabled) {
			return;
		}
		enabled = false;
		AudioManager.PlayButtonSE();
		// movement is +1 going left and -1 going right, so page drops by one going left and rises
		// by one going right.
		page -= movement;
		gameController.SendMessage("OnPageMove", widget.name);
		Hashtable hash = new Hashtable();
		hash.Add("from", widget.leftAnchor.relative);
		hash.Add("to", widget.leftAnchor.relative + movement);
		hash.Add("time", 0.2f);
		hash.Add("onupdate", "PageMoving");
		hash.Add("oncomplete", "PageMoved");
		iTween.ValueTo(gameObject, hash);
	}

	/// <summary>
	/// ページ移動中
	/// </summary>
	/// <param name="relative">Relative.</param>
	void PageMoving (float relative) {
		widget.leftAnchor.relative = relative;
		widget.rightAnchor.relative = relative + width;
	}

	/// <summary>
	/// ページ移動完了
	/// </summary>
	void PageMoved () {
		// An arrow comes back only if content remains that way: the left anchor is below 0 or the
		// right anchor is past 1.
		if(widget.leftAnchor.relative < 0) {
			leftButton.SetActive(true);
		}
		if(widget.rightAnchor.relative > 1.0f) {
			rightButton.SetActive(true);
		}
		gameController.SendMessage("OnPageMoved", widget.name);
		enabled = true;
	}
	
}
