/*
 * Shows the current background music name in a child label; each click plays the button sound,
 * switches the music and shows the new name.
 */
using UnityEngine;

public class BGMSwitchButton : MonoBehaviour {
	
	UILabel label;

	void Awake () {
		label = transform.FindChild("LabelBGMName").GetComponent<UILabel>();
	}

	void Start () {
		label.text = AudioManager.GetBGMName();
	}

	void OnClick () {
		AudioManager.PlayButtonSE();
		AudioManager.SwitchBGM();
		label.text = AudioManager.GetBGMName();
	}
}
