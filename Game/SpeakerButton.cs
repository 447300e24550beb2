/*
 * At start, shows a speaker-on or speaker-off sprite that matches the audio manager's mute state.
 * Each click toggles mute, shows the sprite for the new state and plays the button sound.
 */
using UnityEngine;

public class SpeakerButton : MonoBehaviour {
	
	UISprite sprite;
	
	void Awake () {
		sprite = transform.FindChild("Sprite").GetComponent<UISprite>();
	}

	void Start () {
		if(AudioManager.GetMute()) {
			sprite.spriteName = "SpeakerOff";
		}
		else {
			sprite.spriteName = "SpeakerOn";
		}
	}

	void OnClick () {
		if(AudioManager.ToggleMute()) {
			sprite.spriteName = "SpeakerOff";
		}
		else {
			sprite.spriteName = "SpeakerOn";
		}
		AudioManager.PlayButtonSE();
	}

}
