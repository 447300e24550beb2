/*
 * Drives an idle cat. Update counts down a random timer, and when it runs out it picks one of
 * eight behaviors, sets the matching Animator flags and schedules CancelFrag to clear them.
 * Tapping interrupts the current behavior with a cry and reports the tap position to the
 * GameController when one was found. CancelFrag is the one reset for every action flag and for the
 * food and pole props, but it leaves isSit alone.
 */
using UnityEngine;

public class Cat : MonoBehaviour {
	public AudioClip meowAudio;
	public GameObject food;
	public GameObject pole;
	[HideInInspector] public Animator animator;
	[HideInInspector] public bool isHide;
	private GameController gameController;
	private float timer;
	private Quaternion orgAngle;
	
	private void Awake () {
		GameObject gameControllerObj =  GameObject.FindGameObjectWithTag("GameController");
		// Scenes without a GameController-tagged object leave gameController null, and OnMouseDown
		// checks it before use.
		if (gameControllerObj) {
			gameController = gameControllerObj.GetComponent<GameController>();
		}
		animator = GetComponent<Animator>();
	}

	private void Start() {
		orgAngle = transform.rotation;
		timer = UnityEngine.Random.Range(3f, 5f);
	}

	private void Update() {
		timer -= Time.deltaTime;
		if (timer < 0) {
			// With int bounds the upper limit is excluded, so the result covers exactly cases 0 to
			// 7.
			switch (UnityEngine.Random.Range(0, 8)) {
				case 0: // cry
					transform.rotation = orgAngle;
					Cry();
					timer = UnityEngine.Random.Range(2f, 5f);
					break;
				case 1: // sit or stand
					transform.rotation = orgAngle;
					bool isSit = animator.GetBool("isSit");
					animator.SetBool("isSit", !isSit);
					timer = UnityEngine.Random.Range(1f, 5f);
					break;
				case 2: // walk
					float wAngle = UnityEngine.Random.Range(0f, 360f);
					// Rotate turns relative to the current facing, so headings add up until a cry
					// or sit step restores orgAngle.
					transform.Rotate(0, wAngle, 0);
					animator.SetBool("isSit", false);
					animator.SetBool("isWalk", true);
					float wPlayTime = UnityEngine.Random.Range(3f, 5f);
					Invoke("CancelFrag", wPlayTime);
					// The next choice waits until the action ends, plus a random idle gap.
					timer = wPlayTime + UnityEngine.Random.Range(0.1f, 5f);
					break;
				case 3: // run
					float rAngle = UnityEngine.Random.Range(0f, 360f);
					transform.Rotate(0, rAngle, 0);
					animator.SetBool("isSit", false);
					animator.SetBool("isRun", true);
					float rPlayTime = UnityEngine.Random.Range(3f, 5f);
					Invoke("CancelFrag", rPlayTime);
					timer = rPlayTime + UnityEngine.Random.Range(0.1f, 5f);
					break;
				case 4: // eat
					float eAngle = UnityEngine.Random.Range(-90f, 90f);
					transform.Rotate(0, eAngle, 0);
					// The food and pole props are switched on here and switched off again in
					// CancelFrag.
					food.SetActive(true);
					animator.SetBool("isSit", false);
					animator.SetBool("isEat", true);
					float ePlayTime = UnityEngine.Random.Range(3f, 5f);
					Invoke("CancelFrag", ePlayTime);
					timer = ePlayTime + UnityEngine.Random.Range(3f, 5f);
					break;
				case 5: // play
					float vAngle = UnityEngine.Random.Range(0f, 360f);
					transform.Rotate(0, vAngle, 0);
					animator.SetBool("isSit", false);
					animator.SetBool("isPlay", true);
					float vPlayTime = 3f;
					Invoke("CancelFrag", vPlayTime);
					timer = vPlayTime + UnityEngine.Random.Range(0.1f, 5f);
					break;
				case 6: // wash
					float sAngle = UnityEngine.Random.Range(-90f, 90f);
					transform.Rotate(0, sAngle, 0);
					// Washing plays while seated, so isSit is set true here, unlike in the other
					// actions.
					animator.SetBool("isSit", true);
					animator.SetBool("isWash", true);
					float sPlayTime = UnityEngine.Random.Range(3f, 5f);
					Invoke("CancelFrag", sPlayTime);
					timer = sPlayTime + UnityEngine.Random.Range(1f, 5f);
					break;
				case 7: // play pole
					float pAngle = UnityEngine.Random.Range(30f, 330f);
					transform.Rotate(0, pAngle, 0);
					pole.SetActive(true);
					animator.SetBool("isSit", false);
					animator.SetBool("isPole", true);
					float pPlayTime = 6f;
					Invoke("CancelFrag", pPlayTime);
					timer = pPlayTime + UnityEngine.Random.Range(1.5f, 5f);
					break;
			}
		}
	}
	
	private void OnMouseDown() {
		if (isHide) {
			return;
		}

		// Cancelling pending CancelFrag calls keeps an earlier action's timer from cutting the cry
		// short; Cry clears the flags itself.
		CancelInvoke();
		timer = UnityEngine.Random.Range(3f, 5f);
		transform.rotation = orgAngle;
		Cry();
		if (gameController) {
			gameController.TouchCat(Input.mousePosition);
		}
	}
	
	private void Cry() {
		// Clearing every flag first leaves the cry as the only active action until it is cleared
		// one second later.
		CancelFrag();
		animator.SetBool("isCry", true);
		Invoke("CancelFrag", 1.0f);
		// The meow is skipped while muted or while the source is still playing, so rapid taps do
		// not stack sounds.
		if (!AudioManager.GetMute() && !GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().clip = meowAudio;
			GetComponent<AudioSource>().PlayDelayed(0.5f);
		}
	}

	private void CancelFrag() {
		animator.SetBool("isCry", false);
		animator.SetBool("isWash", false);
		animator.SetBool("isWalk", false);
		animator.SetBool("isRun", false);
		animator.SetBool("isEat", false);
		animator.SetBool("isPlay", false);
		animator.SetBool("isPole", false);
		food.SetActive(false);
		pole.SetActive(false);
	}
}
