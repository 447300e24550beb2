/*
 * Toggles a UI panel by sliding its anchors one full relative unit with an iTween value tween, and
 * swaps the button's sprite and hides its label while the panel is shown. Opening one panel first
 * closes any open sibling. A static flag blocks clicks on every button until a show slide ends.
 * The game controller gets ShowPanel before a panel slides in and HidePanel after it has slid back
 * out.
 */
using UnityEngine;
using System.Collections;

public class ControlButton : MonoBehaviour {

	const string HIDE_SPRITE_NAME = "HideButton";	// パネル非表示時のボタンスプライト

	public static string displayedPanel = string.Empty;	// 表示中のパネルオブジェクト名

	public GameObject panel;	// パネル
	[HideInInspector] public bool isDisplay = false;	// パネル表示フラグ

	/// <summary>
	/// Static, so one button's show slide locks every ControlButton until its PageMoved clears it.
	/// </summary>
	static bool isShowing;	// パネル表示中フラグ

	GameController gameController;
	UISprite sprite;	// スプライト
	string spriteName;	// スプライト名
	UILabel label;	// ラベル
	UIWidget widget;	// 移動対象スプライト

	float panelSize;	// パネルのサイズ

	void Start () {		
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		sprite = transform.FindChild("Background").GetComponent<UISprite>();
		spriteName = sprite.spriteName;
		label = transform.FindChild("Label").GetComponent<UILabel>();
		widget = panel.GetComponent<UIWidget>();
		// Panel height in relative anchor units, kept so MovePage can move the top anchor together
		// with the bottom one.
		panelSize = widget.topAnchor.relative - widget.bottomAnchor.relative;
	}

	/// <summary>
	/// ボタンクリック
	/// </summary>
	public void OnClick () {
		// The component is disabled for the length of this button's own slide, so repeat clicks
		// are dropped.
		if(!enabled || isShowing || TweetController.isTweetButtonClicked) {
			return;
		}
		enabled = false;
		AudioManager.PlayButtonSE();
		HideOtherPanel();
		float displace;
		if(isDisplay) {
			if(displayedPanel == panel.name) {
				displayedPanel = string.Empty;
			}
			// -1 slides the panel back down one full relative unit; the +1 below slides it up into
			// view.
			displace = -1f;
			sprite.spriteName = spriteName;
			label.enabled = true;
		}
		else {
			isShowing = true;
			displayedPanel = panel.name;
			gameController.SendMessage("ShowPanel", panel.name);
			displace = 1f;
			sprite.spriteName = HIDE_SPRITE_NAME;
			label.enabled = false;
		}
		isDisplay = !isDisplay;
		Hashtable hash = new Hashtable();
		hash.Add("from", widget.bottomAnchor.relative);
		hash.Add("to", widget.bottomAnchor.relative + displace);
		hash.Add("time", 0.2f);
		hash.Add("onupdate", "MovePage");
		hash.Add("oncomplete", "PageMoved");
		iTween.ValueTo(gameObject, hash);
	}

	/// <summary>
	/// ページを移動
	/// </summary>
	/// <param name="relative">Relative.</param>
	void MovePage (float relative) {
		widget.topAnchor.relative = relative + panelSize;
		widget.bottomAnchor.relative = relative;
	}

	/// <summary>
	/// ページ移動終了
	/// </summary>
	void PageMoved () {
		// The static lock is released only after a show slide, and HidePanel is sent only once a
		// hide slide has finished.
		enabled = true;
		if(isDisplay) {
			isShowing = false;
		}
		else {
			gameController.SendMessage("HidePanel", panel.name);
		}
	}
	
	/// <summary>
	/// コントロールボタン兄弟の、表示中パネルを非表示にする
	/// </summary>
	void HideOtherPanel () {
		// Every sibling is expected to carry a ControlButton; an open one is closed through its
		// own OnClick, which runs its hide slide.
		for(int i=0; i<transform.parent.childCount; ++i) {
			ControlButton otherButton = transform.parent.GetChild(i).GetComponent<ControlButton>();
			if(otherButton != this && otherButton.isDisplay) {
				otherButton.OnClick();
			}
		}
	}
	
}
