using UnityEngine;

/// <summary>
/// Added to the ball for the ball step; taking the ball ends the step.
/// </summary>
public class TutorialBall : MonoBehaviour {

	[HideInInspector] public TutorialController tutorialController;

	void OnMouseDown () {
		tutorialController.TutorialBallEnd();
	}
}
