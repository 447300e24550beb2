/// <summary>
/// Tutorial stages in order, saved as ints under "tutorialState"; a missing key reads 0, so a first
/// run starts at TOUCH1.
/// </summary>
public enum TUTORIAL {
	TOUCH1,	// 猫をタッチ
	TOUCH2,	// ポイントを貯める
	BUY_ITEM,	// アイテム購入
	BALL,	// ボール取得
	LVUP_ITEM,	// アイテムレベルアップ
	COMPLETE	// 完了
}
