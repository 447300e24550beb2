/*
 * Sits on the cat during the touch stages. A mouse press ends TOUCH1 at once, and ends TOUCH2 only
 * once the game controller's points reach 10.
 */
using UnityEngine;

public class TutorialTouch : MonoBehaviour {
	
	[HideInInspector] public TutorialController tutorialController;
	[HideInInspector] public TUTORIAL tutorialState;

	GameController gameController;

	void Awake () {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	void OnMouseDown () {
		if(tutorialState == TUTORIAL.TOUCH1) {
			tutorialController.TutorialTouch1End();
		}
		else if(tutorialState == TUTORIAL.TOUCH2 && gameController.point >= LIMIT_NUM_OF_TOUCH) {
			tutorialController.TutorialTouch2End();
		}
	}

	const int LIMIT_NUM_OF_TOUCH = 10;	// チュートリアル２終了に必要なポイント
	
}
