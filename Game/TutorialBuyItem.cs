using UnityEngine;

/// <summary>
/// Added to the tutorial's object for the shop step; ends the step once the player owns more items
/// than when it was added.
/// </summary>
public class TutorialBuyItem : MonoBehaviour {

	[HideInInspector] public TutorialController tutorialController;
	[HideInInspector] public UIButton buttonItem;
	[HideInInspector] public ControlButton controlButton;

	ItemController itemController;

	decimal itemNum;	// 追加時の所有数

	void Awake () {
		itemController = GetComponent<ItemController>();
		itemNum = itemController.GetItemNum();
	}

	void Update () {
		if(itemController.GetItemNum() > itemNum) {
			tutorialController.TutorialBuyItemEnd();
		}
	}
}
