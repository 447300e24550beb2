/*
 * Tracks tap-count achievements from the saved total plus the saved touchNum, against thresholds
 * from 1 to 200,000.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchAchievementObserver : AchievementObserver {
	private const string CAPTION_KEY = "ACHIEVEMENT_CAPTION_TOUCH";

	private List<Achievement> _achievements = new List<Achievement> {
		new Achievement(27, 1M),
		new Achievement(28, 100M),
		new Achievement(29, 1000M),
		new Achievement(30, 10000M),
		new Achievement(31, 50000M),
		new Achievement(32, 100000M),
		new Achievement(33, 200000M)
	};

	private decimal totalTouchNum;

	private string unitTimes;
	
	protected override void Awake() {
		base.Awake();
		achievements = _achievements;

		string totalTouchNumStr = PlayerPrefs.GetString("totalTouchNum");
		if (totalTouchNumStr == string.Empty) {
			totalTouchNum = 0M;
		} else {
			totalTouchNum = decimal.Parse(totalTouchNumStr);
		}

		string touchNumStr = PlayerPrefs.GetString("touchNum");
		if (touchNumStr != string.Empty) {
			totalTouchNum = totalTouchNum + decimal.Parse(touchNumStr);
		}

		captionBase = Localize.GetString(CAPTION_KEY);
		unitTimes = Localize.GetString("UNIT_TIMES");
		captionBase = captionBase.Replace("%UNIT%", unitTimes);
	}

	protected override void Start() {
		base.Start();
		// Disabling the component stops per-frame Update calls, so each Touch call does the check
		// instead.
		enabled = false;
	}

	public void Touch() {
		// Skipped while observingIndex is -1. Otherwise each tap adds one and checks at once: 99
		// plus one tap meets the 100 threshold.
		if (observingIndex != -1) {
			totalTouchNum++;
			Update();
		}
	}

	protected override string InitCaption(int _index) {
		return captionBase.Replace("%NUM%", achievements[_index].threshold.ToString("#,0"));
	}
	
	protected override bool CheckThreshold() {
		return totalTouchNum >= threshold;
	}
}
