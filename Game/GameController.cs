/*
 * Runs the idle scoring loop. Each frame adds increment × elapsed seconds to both point
 * (spendable) and totalPoint (lifetime), and each touch on the cat adds extra points and spawns a
 * floating label. SetItemIncrements, SetPow, ResetPow and Load derive the per-second increment as
 * the items' total × a temporary power-up factor × (100 + bonus) / 100. State is stored as decimal
 * strings in PlayerPrefs every five seconds, on pause and when leaving for the title. Load
 * restores it and credits the time since the last save. Reset turns total points into a lasting
 * percentage bonus, and decimal overflow starts Ending.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
    private const string NORLARIX_HP_URL = "http://norlaRix.example/";

    private const float AUTO_SAVE_INTERVAL = 5f;

    [HideInInspector]
    public decimal totalPoint;
    [HideInInspector]
    public decimal point;
    [HideInInspector]
    public decimal bonus;
    [HideInInspector]
    public decimal increment;
    public UILabel labelPoint;
    public UILabel labelIncrement;
    public GameObject floatLabelPrefab;
    public GameObject fadePrefab;

    /// <summary>
    /// Power-up factor. It is 1 when no power-up is active; SetPow raises it and ResetPow returns
    /// it to 1.
    /// </summary>
    private decimal pow = 1;

    private ItemController itemController;
    private StatsController statsController;
    private AchievementController achievementController;
    private Cat cat;
    private Ball ball;

    /// <summary>
    /// Set once by Ending. It stops Ending from running twice and keeps the component disabled
    /// after Reset.
    /// </summary>
    private bool isEnding;

    private string unitMeow;
    private string unitSec;
    
	// Use this for initialization
	void Awake () {
        itemController = GetComponent<ItemController>();
        statsController = GetComponent<StatsController>();
        achievementController = GameObject.FindGameObjectWithTag("AchievementController").GetComponent<AchievementController>();
        cat = GameObject.FindGameObjectWithTag("Cat").GetComponent<Cat>();
        ball = GameObject.FindGameObjectWithTag("Ball").GetComponent<Ball>();

        unitMeow = " " + Localize.GetString("UNIT_MEOW");
        unitSec = " " + Localize.GetString("UNIT_SEC");
    }

	// Use this for initialization
	void Start () {
        // ActivityIndicatorを非表示
        Handheld.StopActivityIndicator();

        // BGM再生
        AudioManager.PlayBGM();

        Load();

        // デバッグ
        statsController.current.gameObject.SetActive(false);
        statsController.previous.gameObject.SetActive(false);
        statsController.total.gameObject.SetActive(false);

        StartCoroutine(AutoSave());
	}

    void Update() {
        // Frame-rate independent: an increment of 20 with a 0.05 s frame adds 1 point.
        AddPoint(increment * (decimal)Time.deltaTime);

        if (Input.GetKey(KeyCode.Escape)) {
            OnClickBackToTitle();
        }
    }

    // アプリのフォーカスがアクティブになったときに呼ばれる
    private void OnApplicationPause(bool pauseStatus) {
        // On pause, any power-up ends before the save, so time away is credited at the unboosted
        // rate. The method then saves and reports clears and unlocked achievements. Resuming
        // reloads, which credits the paused time through the saved pauseTime.
        if (pauseStatus) {
            CancelInvoke("ResetPow");
            ResetPow();
            Save();

            int numAchievements = achievementController.GetNumOfUnlockedAchievements();
            Binding.reportScoreClears(PlayerPrefs.GetInt("clearNum"));
            Binding.reportScoreAchievements(numAchievements);
            Binding.reportAchievement(numAchievements, AchievementController.NUM_OF_ACHIEVEMENTS);
        } else {
            Load();
        }
    }

    public void SetItemIncrements(decimal _increment) {
        // For example, totalIncrement 10, pow 2 and bonus 5 give 10 × 2 × 105 / 100 = 21 per
        // second.
        increment = _increment
            * pow * (100M + bonus) / 100M;

        UpdateLabel();
    }

    public void SetPow(decimal _pow) {
        pow = _pow;

        // Uses the items' current total rather than a passed value, so the power-up applies to
        // whatever items are owned.
        increment = itemController.totalIncrement
            * pow * (100M + bonus) / 100M;

        labelIncrement.color = Color.yellow;

        UpdateLabel();

        // Cancelling first restarts the timer when a new power-up arrives while one is still
        // active.
        CancelInvoke("ResetPow");
        Invoke("ResetPow", Ball.SPAN_POWERUP);
    }

    // ポイントをたす
    public void AddPoint(decimal _point) {
        try {
            // Decimal arithmetic throws OverflowException on overflow. If totalPoint overflows, it
            // is clamped, the ending starts, and point and the label are left as they were.
            totalPoint += _point;
        } catch (System.OverflowException) {
            totalPoint = decimal.MaxValue;
            Ending();
            return;
        }

        try {
            point += _point;
        } catch (System.OverflowException) {
            point = decimal.MaxValue;
            Ending();
        }

        // Shows whole points with group separators, so 12345.6 appears as "12,346".
        labelPoint.text = point.ToString("#,0") + unitMeow;
    }

    public void TouchCat(Vector3 pos) {
        // A touch is worth half the per-second rate but at least 1. An increment of 7 gives 3.5,
        // shown as "+ 3.5".
        decimal addPoint = increment / 2M;
        if (addPoint < 1) {
            addPoint = 1;
        }

        AddPoint(addPoint);

        statsController.current.touchNum++;
        statsController.total.touchNum++;

        // フロートラベル生成位置生成
        pos.z = -Camera.main.transform.position.z;
        pos = Camera.main.ScreenToWorldPoint(pos);

        // フロートラベル生成
        GameObject newLabel = Instantiate(floatLabelPrefab, pos, Quaternion.identity) as GameObject;
        newLabel.GetComponent<TextMesh>().text = "+ " + addPoint.ToString("#,0.#");

        achievementController.Touch();
    }

    public void Reset() {
        // Disabled so that Update adds no points while values are being cleared.
        enabled = false;
        CancelInvoke("ResetPow");
        AudioManager.PlayButtonSE();

        statsController.Reset();
        GameObject.FindGameObjectWithTag("Ball").GetComponent<Ball>().Reset();

        // 以前のボーナス取得
        string stringBonus = PlayerPrefs.GetString("bonus");
        if (stringBonus != string.Empty) {
            bonus = decimal.Parse(stringBonus);
        }

        double resetBonus = GetResetBonus();
        bonus += (decimal)resetBonus;

        totalPoint = 0;
        point = 0;
        increment = 0;
        pow = 1;
        Save();

        itemController.Reset();

        labelIncrement.color = Color.white;
        UpdateLabel();
        // Stays disabled if Reset was called from Ending.
        enabled = !isEnding;

        achievementController.Reset(statsController.total.resetNum);
    }

    public double GetResetBonus() {
        // The percentage a reset grants is totalPoint^(2/7) / 1000, rounded to two places. For
        // 10^14 total points this is 10^4 / 1000 = 10, i.e. +10 %; for 10^7 points it is 0.1.
        return System.Math.Round(System.Math.Pow(decimal.ToDouble(totalPoint), 2.0 / 7.0) / 1000, 2);
    }

    public void ShowPanel(string panelName) {
        cat.isHide = true;
        // The ball may have been destroyed by Ending, and Unity's bool test on a destroyed object
        // is false.
        if (ball) {
            ball.SetHide(true);
        }
    }

    public void HidePanel(string panelName) {
        // Another panel is still open, so the cat and ball stay hidden.
        if (ControlButton.displayedPanel != string.Empty) {
            return;
        }

        cat.isHide = false;
        if (ball) {
            ball.SetHide(false);
        }
    }

    public void OnPageMove(string _name) {
        if (_name == "AchievementPanels") {
            achievementController.OnPageMove();
        }
    }

    public void OnPageMoved(string _name) {
        if (_name == "AchievementPanels") {
            achievementController.OnPageMoved();
        }
    }

    public void OnCkickRankingButton() {
        if (TweetController.isTweetButtonClicked) return;

        AudioManager.PlayButtonSE();

        Binding.showLeaderboard();
    }

    public void OnClickHPButton() {
        if (TweetController.isTweetButtonClicked) return;

        AudioManager.PlayButtonSE();
        // ブラウザを開く
        Application.OpenURL(NORLARIX_HP_URL);
    }

    public void OnClickBackToTitle() {
        if (TweetController.isTweetButtonClicked) return;

        AudioManager.PlayButtonSE();
        TransitionController.levelName = "Title";
        Application.LoadLevel("Transition");
        Save();
    }

    public void Ending() {
        // Runs only once, although AddPoint can call it for either sum.
        if (isEnding) {
            return;
        }

        isEnding = true;
        enabled = false;
        // Cancels every pending Invoke on this component, including ResetPow.
        CancelInvoke();

        cat.isHide = true;
        if (ball) {
            Destroy(ball.gameObject);
        }

        GameObject.Find("UI Root").SetActive(false);
        achievementController.OnMeowMax();
        Binding.moveOffBanners();

        // フェードパネル生成
        GameObject fadePanel = Instantiate<GameObject>(fadePrefab);
        Hashtable param = new Hashtable();
        // Fades the spawned panel's alpha to 0.4 over 1.5 s, then calls LoadEnding on this object.
        // The scene change waits for the fade, while the code below clears progress at once.
        param.Add("a", 0.4f);
        param.Add("time", 1.5f);
        param.Add("oncompletetarget", this.gameObject);
        param.Add("oncomplete", "LoadEnding");
        iTween.ColorTo(fadePanel, param);

        int clearNum = PlayerPrefs.GetInt("clearNum");
        clearNum++;
        PlayerPrefs.SetInt("clearNum", clearNum);
        // Reset adds a bonus computed from the clamped totalPoint. The lines after it zero point,
        // totalPoint and bonus again, so nothing carries into the next run.
        Reset();
        point = 0;
        totalPoint = 0;
        bonus = 0;
        Save();

        // リセット回数を1減らす
        decimal resetNum;
        string stringResetNum = PlayerPrefs.GetString("resetNum");
        if (stringResetNum == string.Empty) {
            resetNum = 0;
        } else {
            // Stored as a decimal string. A missing key leaves 0 rather than -1.
            resetNum = decimal.Parse(stringResetNum) - 1;
        }
        PlayerPrefs.SetString("resetNum", resetNum.ToString());
        PlayerPrefs.Save();

        Binding.reportScoreClears(clearNum);
    }

    // エンディングに遷移する
    private void LoadEnding() {
        PlayerPrefs.SetString("totalMeow", "0");
        // Removing pauseTime means the next Load credits no idle time.
        PlayerPrefs.DeleteKey("pauseTime");
        PlayerPrefs.DeleteKey("sessionStartDate");
        PlayerPrefs.Save();
        TransitionController.levelName = "Ending";
        Application.LoadLevel("Transition");
    }

    // ゲームステータスリストア
    private void Load() {
        // Total Meowリストア
        string stringTotalMeow = PlayerPrefs.GetString("totalPoint");
        if (stringTotalMeow != string.Empty) {
            totalPoint = decimal.Parse(stringTotalMeow);
        }

        // Meowリストア
        string stringMeow = PlayerPrefs.GetString("point");
        if (stringMeow != string.Empty) {
            point = decimal.Parse(stringMeow);
        }

        // ボーナスリストア
        string stringBonus = PlayerPrefs.GetString("bonus");
        if (stringBonus != string.Empty) {
            bonus = decimal.Parse(stringBonus);
        }

        // 1秒あたりの増加ポイントリストア
        increment = itemController.totalIncrement
            * pow * (100M + bonus) / 100M;

        // アプリ放置時間リストア > 増加ポイント加算
        // http://gamedev.stackexchange.com/questions/16070/getting-the-time-in-seconds-since-1970-0101-in-c
        string stringPauseTime = PlayerPrefs.GetString("pauseTime");
        // Deleted before use so that a saved pause time is credited only once; the next Save
        // writes a fresh one.
        PlayerPrefs.DeleteKey("pauseTime");
        if (stringPauseTime != string.Empty) {
            long pauseTime = System.Convert.ToInt64(stringPauseTime);
            long currentTime = System.DateTime.Now.Ticks;
            // Ticks are 100 ns. The divisor is 10,000,000.0, so span is in seconds. For example,
            // 36,000,000,000 ticks give 3600 s. A clock set back gives 0.
            decimal span = System.Math.Max(0, currentTime - pauseTime) / 10000000.0M;

            // increment × span can itself overflow, which throws before AddPoint runs. The
            // fallback adds decimal.MaxValue, which overflows totalPoint and starts the ending.
            try {
                AddPoint(increment * span);
            } catch (System.OverflowException) {
                AddPoint(decimal.MaxValue);
            }
        }

        UpdateLabel();

        statsController.Load();
    }

    // ゲームステータスセーブ
    private void Save() {
        // ゲームステータスのセーブ
        PlayerPrefs.SetString("totalPoint", totalPoint.ToString());
        PlayerPrefs.SetString("point", point.ToString());
        PlayerPrefs.SetString("bonus", bonus.ToString());

        // DateTime.Now ticks. Each autosave refreshes this value, so the idle credit in Load
        // counts from the last save.
        PlayerPrefs.SetString("pauseTime", System.DateTime.Now.Ticks.ToString());

        PlayerPrefs.Save();

        itemController.Save();
        statsController.Save();
    }


    // 自動セーブ
    IEnumerator AutoSave() {
        while (true) {
            // Saves every five seconds for as long as the coroutine runs.
            yield return new WaitForSeconds(AUTO_SAVE_INTERVAL);
            Save();
        }
    }

    // インクリメントラベルの表示を更新する
    private void UpdateLabel() {
        labelPoint.text = point.ToString("#,0") + unitMeow;
        // The rate keeps one decimal place, so 1234.56 appears as "1,234.6".
        labelIncrement.text = increment.ToString("#,0.#") + unitMeow + " /" + unitSec;
    }

    /// <summary>
    /// Called by Invoke after Ball.SPAN_POWERUP seconds, or directly on pause. It restores the base
    /// rate and the white label.
    /// </summary>
    private void ResetPow() {
        pow = 1;

        increment = itemController.totalIncrement
            * pow * (100M + bonus) / 100M;

        labelIncrement.color = Color.white;

        UpdateLabel();
    }
}
