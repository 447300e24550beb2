/*
 * Drives one shop item row. It sets the name, count, price and level labels and forwards a buy
 * click to the ItemController. Level-up takes two steps: the first click on the level button shows
 * the cost and a cancel button, and the second click pays if the player can afford it. Each frame
 * the row is greyed while points are below the price. The level button is dimmed while the count
 * or points fall short of what a level-up needs.
 */
using UnityEngine;

public class ItemButton : MonoBehaviour {

	public AudioClip buttonSE;	// ボタン効果音
	public AudioClip levelUpSE;	// レベルアップ効果音

	[HideInInspector] public int itemID;	// アイテムID
	[HideInInspector] public bool canDisplay = false;	// 購入済みかフラグ
	[HideInInspector] public string itemName;	// アイテム名
	[HideInInspector] public decimal increment;	// 効果量
	[HideInInspector] public decimal price;	// お値段
	[HideInInspector] public decimal num;	// 所有数
	[HideInInspector] public int level;	// アイテムのレベル
	[HideInInspector] public decimal levelUpNum;	// レベルアップ必要所有数
	[HideInInspector] public decimal levelUpPrice;	// レベルアップ料
	[HideInInspector] public ItemController itemController;	// アイテムコントローラ

	GameController gameController;	// ゲームコントローラ
	UIButton button;	// ボタン
	UILabel labelName;	// ラベル（アイテム名）
	UILabel labelNum;	// ラベル（所有数）
	UILabel labelPrice;	// ラベル（お値段）
	UILabel labelLevel;	// ラベル（アイテムレベル）
	UIButton buttonLevel;	// レベルアップボタン
	UIWidget widgetLevel;	// レベルアップボタンのウィジット
	GameObject buttonCancel;	// キャンセルボタン
	/// <summary>
	/// Level button's original default color, captured in Awake so it can be restored after the
	/// button has been dimmed.
	/// </summary>
	Color buttonColor;	// ボタン本来の色味
	string unitMeow;	// ラベル内容（単位（にゃ））
	string unitIncrement;	// ラベル内容（単位（にゃ /秒））
	string unitNum;	// ラベル内容（単位（個））
	/// <summary>
	/// True while the labels show the real name and price, false while they are masked as ???.
	/// </summary>
	bool isDisplay = false;	// アイテム表示中フラグ

	void Awake () {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		button = GetComponent<UIButton>();
		labelName = transform.FindChild("LabelItemName").GetComponent<UILabel>();
		labelNum = transform.FindChild("LabelNum").GetComponent<UILabel>();
		labelPrice = transform.FindChild("LabelPrice").GetComponent<UILabel>();
		widgetLevel = transform.FindChild("Button").GetComponent<UIWidget>();
		buttonLevel = transform.FindChild("Button").GetComponent<UIButton>();
		labelLevel = widgetLevel.transform.FindChild("Label").GetComponent<UILabel>();
		buttonCancel = transform.FindChild("ButtonCancel").gameObject;
		buttonColor = buttonLevel.defaultColor;
		unitMeow = " " + Localize.GetString("UNIT_MEOW");
		unitIncrement = unitMeow + " / " + Localize.GetString("UNIT_SEC");
		unitNum = " " + Localize.GetString("UNIT_NUM");
	}

	void Update () {
		// 所持金額に応じて表示／非表示
		if(gameController.point < price) {
			button.isEnabled = false;
			labelName.color = Color.gray;
			labelNum.color = Color.gray;
			labelPrice.color = Color.gray;
			// An item that was shown only because it was affordable, and not bought, goes back to
			// ??? when points drop below its price.
			if(isDisplay && !canDisplay) {
				UpdateLabel();
			}
		}
		else if(!button.isEnabled) {
			button.isEnabled = true;
			labelName.color = Color.white;
			labelNum.color = Color.white;
			labelPrice.color = Color.white;
			if(!isDisplay) {
				UpdateLabel();
			}
		}
		// レベルアップ条件に応じて色を変更
		if(num < levelUpNum || gameController.point < levelUpPrice) {
			if(buttonLevel.defaultColor != buttonLevel.disabledColor) {
				buttonLevel.defaultColor = buttonLevel.disabledColor;
				buttonLevel.UpdateColor(true);
			}
		}
		else if(buttonLevel.defaultColor != Color.white) {
			buttonLevel.defaultColor = buttonColor;
			buttonLevel.UpdateColor(true);
		}
	}

	/// <summary>
	/// ボタンクリック
	/// </summary>
	void OnClick () {
		itemController.AddItem(this);
		AudioManager.PlaySE(buttonSE);
	}

	/// <summary>
	/// レベルアップボタンクリック
	/// </summary>
	public void OnClickLevelUp () {
		// A visible cancel button means the cost is already on screen, so this click confirms; an
		// unaffordable confirm does nothing here.
		if(buttonCancel.activeSelf) {
			if(num >= levelUpNum && gameController.point >= levelUpPrice) {
				AudioManager.PlaySE(levelUpSE);
				itemController.LevelUpItem(this);
			}
		}
		else {
			// The first click works only on an unmasked item: it widens the level button to 0.76,
			// shows cancel, hides the price and puts the cost on the button.
			if(isDisplay) {
				AudioManager.PlayButtonSE();
				widgetLevel.rightAnchor.relative = 0.76f;
				transform.FindChild("ButtonCancel").gameObject.SetActive(true);
				labelPrice.gameObject.SetActive(false);
				// With "#,#", a cost of 1500 shows as "1,500 " plus the unit, and a cost of 0
				// shows no digits.
				labelLevel.text = levelUpPrice.ToString("#,#") + unitMeow;
			}
		}
		// Reached on every level-button click, whichever branch ran above.
		itemController.BroadcastCancelLevelUp(this);
	}

	/// <summary>
	/// キャンセルボタンクリック
	/// </summary>
	public void OnClickCancel () {
		AudioManager.PlayButtonSE();
		CancelLevelUp();
	}

	/// <summary>
	/// パラメータ設定
	/// </summary>
	public void SetParam (decimal _num, decimal _price) {
		// Setting the values rebuilds the labels, which also cancels any pending level-up.
		num = _num;
		price = _price;
		UpdateLabel();
	}

	/// <summary>
	/// ラベル更新
	/// </summary>
	public void UpdateLabel () {
		CancelLevelUp();
		// Real text shows once the item is bought or affordable; for example, a price of 12000
		// formats as 12,000 with "#,0".
		if(canDisplay || gameController.point >= price) {
			isDisplay = true;
			labelName.text = itemName + "(" + increment.ToString("#,0") + unitIncrement + ")";
			labelPrice.text = price.ToString("#,0") + unitMeow;
		}
		else {
			isDisplay = false;
			labelName.text = "???(???" + unitIncrement + ")";
			labelPrice.text = "???" + unitMeow;
		}
		// Count and level are always shown, even while the row is masked.
		labelNum.text = "x " + num.ToString("#,0") + unitNum;
		labelLevel.text = "Lv." + level;
	}

	/// <summary>
	/// レベルアップキャンセル
	/// </summary>
	public void CancelLevelUp () {
		// Restores the collapsed layout: the level button goes back to 0.23 and the price label is
		// visible again.
		widgetLevel.rightAnchor.relative = 0.23f;
		transform.FindChild("ButtonCancel").gameObject.SetActive(false);
		labelPrice.gameObject.SetActive(true);
		labelLevel.text = "Lv." + level;
	}

}
