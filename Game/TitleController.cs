/*
 * Runs the title screen. It shows the clear count and the ending button only after at least one
 * clear, and it starts either the game or the ending through the Transition scene. The static
 * isButtonClicked flag, checked together with TweetController's flag, blocks a second tap until
 * the scene load begins.
 */
using UnityEngine;
using System.Collections;

public class TitleController : MonoBehaviour {

	public	UILabel	labelClearNum;
	public	GameObject	endingButton;
	public	GameObject	fadePrefab;
	public	AudioClip	startAudio;

	public static bool isButtonClicked	= false;

	void Awake()
	{
		Binding.initAdBanner();

		// A missing key reads as 0, so the first launch hides the star count and ending button and
		// stores 0.
		int num = PlayerPrefs.GetInt("clearNum");
		if (num <= 0) {
			labelClearNum.text = string.Empty;
			labelClearNum.gameObject.SetActive(false);
			endingButton.SetActive(false);
			PlayerPrefs.SetInt("clearNum", 0);
		} else {
			labelClearNum.text = "★" + num;
			labelClearNum.gameObject.SetActive(true);
			endingButton.SetActive(true);
		}
	}

	void Start()
	{
		Handheld.StopActivityIndicator();
		Binding.initRanking();
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	public void OnClickStartButton()
	{
		if (TweetController.isTweetButtonClicked || isButtonClicked) return;

		isButtonClicked	= true;

		AudioManager.PlaySE(startAudio);
		// The delay lets the start sound play before the scene changes.
		Invoke("StartGame", 1f);
	}

	public void OnClickEndingButton()
	{
		if (TweetController.isTweetButtonClicked || isButtonClicked) return;

		isButtonClicked	= true;

		AudioManager.PlaySE(startAudio);

		// The fade object is tweened to alpha 0.4 over 1.5 s, and iTween then calls LoadEnding on
		// this GameObject.
		GameObject	fadeObj	= (GameObject)Instantiate(fadePrefab);
		Hashtable	hash	= new Hashtable();
		hash.Add("a", 0.4f);
		hash.Add("time", 1.5f);
		hash.Add("oncompletetarget", this.gameObject);
		hash.Add("oncomplete", "LoadEnding");
		iTween.ColorTo(fadeObj, hash);
	}

	void StartGame()
	{
		GetComponent<AudioSource>().Stop();
		// The Transition scene reads levelName to decide which scene to load next.
		TransitionController.levelName = "Game";
		Application.LoadLevel("Transition");
		// Cleared because the static flag outlives the scene.
		isButtonClicked	= false;
	}

	void LoadEnding()
	{
		TransitionController.levelName = "Ending";
		Application.LoadLevel("Transition");
		isButtonClicked	= false;
	}
}
