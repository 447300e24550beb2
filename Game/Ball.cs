/*
 * A tappable bonus ball that runs in a timed loop: Spawn drops it at a random x as a Pow or Bonus
 * ball, Shake wobbles it 10 seconds later, and when the shake tween completes BoundOut pushes it
 * away and schedules the next Spawn 40 seconds on. Every step is chained through Invoke, so the
 * CancelInvoke calls in OnMouseDown and Reset break the loop before restarting it. While SetHide
 * has hidden the ball, Spawn, Shake and BoundOut only set waiting flags, and SetHide(false)
 * replays them a second later. OnBecameInvisible serves as the shared hide-and-rewind step.
 */
using System;
using System.Collections;
using UnityEngine;

public class Ball : MonoBehaviour {
	public static float SPAN_POWERUP = 30f;
	private static float SPAN_SPAWN = 40f;
	private static float SPAN_DISAPPEAR = 10f;
	public AudioClip ballSpawnSE;
	public AudioClip ballBoundSE;
	public AudioClip ballGetSE;
	public GameObject floatLabelPrefab;
	private GameController gameController;
	private ItemController itemController;
	private StatsController statsController;
	private AchievementController achievementController;
	private TextMesh label;
	private Vector3 orgPos;
	private Quaternion orgRotation;
	private Vector3 orgScale;
	private BONUS_KIND kind;
	private float pow;
	private bool isHide;
	private bool isWaitingSpawn;
	private bool isWaitingBoundOut;
	private string unitMeow;
	private string unitSec;
	
	/// <summary>
	/// Caches the starting pose before physics can move the ball, so OnBecameInvisible can restore
	/// it on every cycle.
	/// </summary>
	private void Awake () {
		GameObject gameControllerObj =  GameObject.FindGameObjectWithTag("GameController");
		gameController = gameControllerObj.GetComponent<GameController>();
		itemController = gameControllerObj.GetComponent<ItemController>();
		statsController = gameControllerObj.GetComponent<StatsController>();
		
		achievementController = GameObject.FindGameObjectWithTag("AchievementController").GetComponent<AchievementController>();

		label = transform.FindChild("Label").GetComponent<TextMesh>();

		orgPos = transform.position;
		orgRotation = transform.rotation;
		orgScale = transform.localScale;

		unitMeow = " " + Localize.GetString("UNIT_MEOW");
		unitSec = " " + Localize.GetString("UNIT_SEC");
	}

	private void Start() {
		Reset();
	}
	
	private void OnMouseDown() {
		if (isHide) {
			return;
		}

		// Stopping pending invokes and the shake tween keeps Shake, BoundOut or an older Spawn
		// from firing on a ball that has already been collected.
		CancelInvoke();
		iTween.Stop(gameObject);
		AudioManager.PlaySE(ballGetSE);

		float delay = SPAN_SPAWN;
		GameObject floatLabel = Instantiate(floatLabelPrefab, transform.position, Quaternion.identity) as GameObject;
		TextMesh labelText = floatLabel.GetComponent<TextMesh>();
		if (kind == BONUS_KIND.POW) {
			gameController.SetPow((decimal)pow);
			labelText.color = Color.blue;
			labelText.text = "x" + pow.ToString("#,0.0") + unitMeow + " /" + unitSec;
		} else {
			// The Bonus payout is increment times pow squared, capped at a hundred times the
			// current points and raised to at least 100. For example, increment 50 and pow 3 give
			// 450, and with 2 points the cap cuts this to 200.
			decimal increment = decimal.Floor(gameController.increment * (decimal)Mathf.Pow(pow, 2));
			decimal point;
			try {
				point = decimal.Floor(gameController.point * 100M);
			} catch (OverflowException) {
				point = decimal.MaxValue;
			}
			decimal addPoint;
			if (increment > point) {
				addPoint = point;
			} else {
				addPoint = increment;
			}
			if (addPoint < 100M) {
				addPoint = 100M;
			}
			gameController.AddPoint(addPoint);
			labelText.color = Color.red;
			labelText.text = "+ " + addPoint.ToString("#,0") + unitMeow;
			// Bonus balls come back after 10 seconds, and Pow balls after the full 40.
			delay /= 4;
		}

		OnBecameInvisible();
		Invoke("Spawn", delay);
		statsController.current.ballNum++;
		achievementController.GetBall();
	}
	
	/// <summary>
	/// Hides the mesh and label, freezes the rigidbody as kinematic and restores the cached pose.
	/// Unity also calls this when no camera sees the renderer, so a ball bounced off-screen is
	/// reset in the same way.
	/// </summary>
	private void OnBecameInvisible() {
		GetComponent<Renderer>().enabled = false;
		label.gameObject.SetActive(false);
		if (!GetComponent<Rigidbody>().isKinematic) {
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			GetComponent<Rigidbody>().isKinematic = true;
		}
		transform.position = orgPos;
		transform.rotation = orgRotation;
		transform.localScale = orgScale;
	}

	private void OnCollisionEnter() {
		if(!AudioManager.GetMute() && !GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Showing the ball again replays a missed Spawn or Shake one second later and clears both
	/// flags. Hiding it only blocks the later steps.
	/// </summary>
	public void SetHide(bool _isHide) {
		isHide = _isHide;
		if (!isHide) {
			if (isWaitingSpawn) {
				Invoke("Spawn", 1f);
			}
			if (isWaitingBoundOut) {
				Invoke("Shake", 1f);
			}
			isWaitingSpawn = false;
			isWaitingBoundOut = false;
		}
	}

	public void Reset() {
		float delay;
		// The start date is stored as ticks, and dividing ticks by 10,000,000 gives seconds. The
		// remainder by 40 sets the first delay: 95 seconds played gives 15. When no date is
		// stored, the full 40 seconds is used.
		string gameStartDateStr = PlayerPrefs.GetString("gameStartDate");
		if (gameStartDateStr == string.Empty) {
			delay = SPAN_SPAWN;
		} else {

			long playTime = (DateTime.Now.Ticks - long.Parse(gameStartDateStr)) / 10000000;
			delay = playTime % (int)SPAN_SPAWN;
		}

		CancelInvoke();
		OnBecameInvisible();
		isWaitingSpawn = false;
		isWaitingBoundOut = false;
		Invoke("Spawn", delay);
	}

	public void TutorialSpawn() {
		CancelInvoke();
		isWaitingSpawn = false;
		isWaitingBoundOut = false;
		Invoke("Spawn", 1f);
	}

	private void Spawn() {
		if (isHide) {
			isWaitingSpawn = true;
			return;
		}

		OnBecameInvisible();
		// Strength grows with the square root of the item count and ends up between half and the
		// full root, plus 2. For example, 100 items give a root of 10, so pow falls from 7 up to
		// 12.
		pow = (float)Math.Pow(decimal.ToDouble(itemController.GetItemNum()), 0.5f);
		pow = UnityEngine.Random.Range(pow/2, pow) + 2;
		// About one ball in ten is a blue Pow ball, and the rest are red Bonus balls.
		if (UnityEngine.Random.value < 0.1f) {
			kind = BONUS_KIND.POW;
			GetComponent<Renderer>().material.color = Color.blue;
			label.text = "Pow\nx" + pow.ToString("#,0.0");
		} else {
			kind = BONUS_KIND.BONUS;
			GetComponent<Renderer>().material.color = Color.red;
			label.text = "Bonus";
		}
		Vector3 rndPos = orgPos;
		// x is replaced, not offset, by a value within half a unit of zero.
		rndPos.x = UnityEngine.Random.Range(-0.5f, 0.5f);
		transform.position = rndPos;
		GetComponent<Renderer>().enabled = true;
		label.gameObject.SetActive(true);
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().WakeUp();

		AudioManager.PlaySE(ballSpawnSE);

		Invoke("Shake", SPAN_DISAPPEAR);
	}

	private void Shake() {
		if (isHide) {
			isWaitingBoundOut = true;
			return;
		}

		GetComponent<Rigidbody>().WakeUp();

		// When the 2-second shake completes it calls BoundOut, so stopping the tween in
		// OnMouseDown also stops the exit.
		Hashtable param = new Hashtable();
		param.Add("amount", Vector3.one * 0.1f);
		param.Add("time", 2f);
		param.Add("oncomplete", "BoundOut");
		iTween.ShakeScale(gameObject, param);
	}

	private void BoundOut() {
		if (isHide) {
			isWaitingBoundOut = true;
			return;
		}

		// Pushes the ball upward and 5 units sideways toward x = 0, then schedules the next Spawn
		// 40 seconds later.
		Vector3 force = Vector3.up * 30f;
		if (transform.position.x > 0f) {
			force = force + Vector3.left * 5f;
		} else {
			force = force + Vector3.right * 5f;
		}
		GetComponent<Rigidbody>().AddForce(force);

		Invoke("Spawn", SPAN_SPAWN);
	}
}
