/*
 * Announces an unlocked achievement by sliding one banner down into view and back up, using iTween
 * value tweens on the widget's relative anchors. ShowAchievement sets the label and tweens the top
 * anchor to 0.8 over 0.3 s. When that tween completes, Hide runs with a 2 s delay and tweens the
 * anchor to 1.15. When the hide tween ends, the controller gets the shown name by SendMessage so
 * it can show the next queued name.
 */
using UnityEngine;
using System.Collections;

public class AchievementBanner : MonoBehaviour {
	private AchievementController achievementController;
	private UIWidget widget;
	private UILabel label;

	private string achievementName;

	private float height;
	private bool isClicked;

	private void Awake () {
		achievementController = GameObject.FindGameObjectWithTag("AchievementController").GetComponent<AchievementController>();
		widget = GetComponent<UIWidget>();
		label = transform.FindChild("LabelName").GetComponent<UILabel>();
		// The banner's height is measured once here, so MoveBanner can keep the bottom anchor at a
		// fixed distance below the top anchor.
		height = widget.topAnchor.relative - widget.bottomAnchor.relative;
	}

	public void OnClick () {
		// Ignores a second click so the hide is not restarted; EndShowBanner clears the flag for
		// the next banner.
		if (isClicked) return;
		Hide(0f);
		isClicked = true;
	}

	public void ShowAchievement (string _name) {
		achievementName = _name;
		label.text = "- " + _name + " -";
		Show();
	}

	private void Show () {
		Hashtable hash = new Hashtable ();	
		hash.Add("from", widget.topAnchor.relative);
		hash.Add("to", 0.8f);		
		hash.Add( "time", 0.3f );
		hash.Add("easetype", iTween.EaseType.easeOutQuad);
		hash.Add("onupdate", "MoveBanner");
		hash.Add("oncomplete", "Hide");
		hash.Add("oncompleteparams", 2f);
		
		iTween.ValueTo (gameObject, hash);
	}

	private void Hide (float delay) {
		// Stopping the running tween also drops the show tween's pending Hide(2). The hide then
		// starts from wherever the banner is now, even mid-slide or during the 2 s wait.
		iTween.Stop(gameObject);
		
		Hashtable hash = new Hashtable ();	
		hash.Add("from", widget.topAnchor.relative);
		hash.Add("to", 1.15f);		
		hash.Add( "time", 0.3f);
		hash.Add("delay", delay);
		hash.Add("easetype", iTween.EaseType.easeInQuad);
		hash.Add("onupdate", "MoveBanner");
		hash.Add("oncomplete", "EndShowBanner");
		
		iTween.ValueTo (gameObject, hash);
	}

	private void MoveBanner (float relative) {
		widget.topAnchor.relative = relative;
		widget.bottomAnchor.relative = relative - height;
	}

	private void EndShowBanner () {
		isClicked = false;
		achievementController.SendMessage("EndShowBanner", achievementName);
	}
}
