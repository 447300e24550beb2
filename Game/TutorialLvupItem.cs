/*
 * Watches the ItemController on the same object in two phases. First it waits until a level-up is
 * possible, then records the level-up and item counts and calls TutorialLvupItem1End. After that
 * it ends the stage when either count rises or 10 seconds pass, whichever comes first.
 */
using UnityEngine;

public class TutorialLvupItem : MonoBehaviour {

	[HideInInspector] public TutorialController tutorialController;
	
	ItemController itemController;
	
	decimal itemNum = 0;
	/// <summary>
	/// -1 marks the first phase, before a level-up has become possible.
	/// </summary>
	int levelUpNum = -1;

	void Awake () {
		itemController = GetComponent<ItemController>();
	}

	void Update () {
		if(levelUpNum < 0) {
			if(itemController.TutorialCanLvup()) {
				levelUpNum = itemController.GetLevelUpNum();
				itemNum = itemController.GetItemNum();
				tutorialController.TutorialLvupItem1End();
				Invoke("TutorialLvupItem2End", 10.0f);
			}
		}
		else {
			if(itemController.GetLevelUpNum() > levelUpNum || itemController.GetItemNum() > itemNum) {
				TutorialLvupItem2End();
			}
		}
	}
	
	void TutorialLvupItem2End () {
		// Cancels the pending 10-second call when a count rise ends the stage first.
		CancelInvoke("TutorialLvupItem2End");
		tutorialController.TutorialLvupItem2End();
	}
}
