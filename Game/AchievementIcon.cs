/*
 * Represents one achievement slot in the grid. The controller fills in id and isUnlocked, and the
 * observers fill in the name and caption. On Start the icon shows its own sprite or the shared
 * locked sprite. Clicking it makes the controller reset the colours on its page, then tints this
 * icon orange and writes its name and caption, or question marks while it is locked, into the
 * shared labels.
 */
using UnityEngine;

public class AchievementIcon : MonoBehaviour {
	public Transform label;
	[HideInInspector]
	public int id;
	[HideInInspector]
	public string achievementName;
	[HideInInspector]
	public string caption;
	[HideInInspector]
	public bool isUnlocked = false;

	private AchievementController achievementController;
	private UISprite sprite;
	private UIButton button;
	private UILabel labelName;
	private UILabel labelCaption;

	private void Awake () {
		achievementController = GameObject.FindGameObjectWithTag("AchievementController").GetComponent<AchievementController>();
		sprite = GetComponent<UISprite>();
		button = GetComponent<UIButton>();
		labelName = label.FindChild("LabelName").GetComponent<UILabel>();
		labelCaption = label.FindChild("LabelCaption").GetComponent<UILabel>();
	}

	private void Start () {
		// isUnlocked must be set before Start; the controller sets it in its own Awake.
		if ( isUnlocked ) {
			sprite.spriteName = "AchievementIcon" + id;
		} else {
			sprite.spriteName = "AchievementLockedIcon";
		}

		this.enabled = false;
	}

	private void OnClick() {
		AudioManager.PlayButtonSE();

		// The page's colours are reset before this icon is tinted, so only the most recently
		// clicked icon stays orange.
		achievementController.OnClickAchievementIcon(id);

		button.defaultColor = new Color( 1f, 0.5f , 0f );
		button.UpdateColor(true);

		if ( isUnlocked ) {
			labelName.text = "- " + achievementName + " -";			
			labelCaption.text = caption;
		} else {
			labelName.text = "- ??? -";
			labelCaption.text = "???";
		}
	}

	public void Unlock () {
		isUnlocked = true;
		sprite.spriteName = "AchievementIcon" + id;
	}

	public void ResetColor () {
		// The button is only touched when its colour actually differs from white.
		if ( button.defaultColor != Color.white ) {
			button.defaultColor = Color.white;
			button.UpdateColor(true);
		}
	}
}
