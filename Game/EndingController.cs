/*
 * Runs the ending scene. The overlay fades while the cat runs in place, and three localized
 * messages fade in and out in turn. After that the tweet button appears, and the cat walks to z =
 * -4, meows twice and is handed back to its own Cat script. The steps follow one another through
 * the DisplayLabels coroutine and iTween completion callbacks.
 */
using System.Collections;
using UnityEngine;

public class EndingController : MonoBehaviour {
	private const int NUM_OF_MESSAGES = 3;

	public GameObject fade;
	public UILabel label;
	public GameObject tweetButton;
	public AudioClip meowAudio;
	private UIWidget labelWidget;
	private GameObject cat;
	private Animator catAnimator;
	private int messageIndex;
	public static bool isBackToTitleClicked = false;

	private void Awake() {
		labelWidget = label.GetComponent<UIWidget>();
		cat = GameObject.FindGameObjectWithTag("Cat");
		// Hiding the cat blocks its tap handling until CatCry ends.
		cat.GetComponent<Cat>().isHide = true;
		catAnimator = cat.GetComponent<Animator>();
	}

	private void Start() {
		Handheld.StopActivityIndicator();
		// The overlay starts at 0.6 alpha and tweens down to 0.15 over 1.5 seconds.
		fade.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.6f);
		Hashtable param = new Hashtable();
		param.Add("a", 0.15f);
		param.Add("time", 1.5f);
		iTween.ColorTo(fade, param);
		
		catAnimator.SetBool("isRun", true);
		StartCoroutine("DisplayLabels");
	}

	public void OnClickBackToTitle() {
		// Ignored while a tweet is in progress or while this handler is already running.
		if (TweetController.isTweetButtonClicked || isBackToTitleClicked) {
			return;
		}
		isBackToTitleClicked = true;
		TransitionController.levelName = "Title";
		Application.LoadLevel("Transition");
		isBackToTitleClicked = false;
	}
	
	private IEnumerator DisplayLabels() {
		while (true) {
			yield return new WaitForSeconds(3f);
			// ENDING_MSG_0 to ENDING_MSG_2 each appear 3 seconds after the previous fade-out and
			// stay for 5 seconds. After the third message, End runs in place of a fade-out.
			label.text = Localize.GetString("ENDING_MSG_" + messageIndex++);
			DispLabel(false);
			if (messageIndex >= NUM_OF_MESSAGES) {
				yield return new WaitForSeconds(5f);
				StopCoroutine("DisplayLabels");
				End();
				break;
			}
			yield return new WaitForSeconds(5f);
			DispLabel(true);
		}
	}

	private void End() {
		Binding.initAdBanner();
		tweetButton.SetActive(true);
		CatWalkForward();
	}

	private void CatWalkForward() {
		catAnimator.SetBool("isRun", false);
		catAnimator.SetBool("isWalk", true);
		iTween.RotateTo(cat, new Vector3(0, 180, 0), 3f);
		Hashtable param = new Hashtable();
		param.Add("z", -4f);
		param.Add("time", 4f);
		param.Add("easetype", iTween.EaseType.easeOutQuad);
		// oncompletetarget makes iTween call CatCry on this controller rather than on the cat.
		param.Add("oncompletetarget", gameObject);
		param.Add("oncomplete", "CatCry");
		iTween.MoveTo(cat, param);
	}

	private IEnumerator CatCry() {
		catAnimator.SetBool("isWalk", false);
		catAnimator.SetBool("isCry", true);
		yield return new WaitForSeconds(0.5f);
		AudioManager.PlaySE(meowAudio);
		yield return new WaitForSeconds(1.967f);
		AudioManager.PlaySE(meowAudio);
		catAnimator.SetBool("isCry", false);
		catAnimator.SetBool("isSit", true);
		yield return new WaitForSeconds(0.5f);
		// Re-enabling Cat and clearing isHide returns the cat to its idle behavior and its tap
		// handling.
		cat.GetComponent<Cat>().enabled = true;
		cat.GetComponent<Cat>().isHide = false;
	}

	/// <summary>
	/// false tweens the alpha from 0 to 1, fading the label in; true fades it out.
	/// </summary>
	private void DispLabel(bool isDisplay) {
		Hashtable param = new Hashtable();
		if (isDisplay) {
			param.Add("from", 1f);
			param.Add("to", 0f);
		} else {
			param.Add("from", 0f);
			param.Add("to", 1f);
		} 
		param.Add("time", 1f);
		param.Add("onupdate", "SetAlpha");
		iTween.ValueTo(gameObject, param);
	}

	private void SetAlpha(float alpha) {
		// Receives the tweened value through iTween's onupdate; only the alpha changes.
		labelWidget.color = new Color(1, 1, 1, alpha);
	}
}
