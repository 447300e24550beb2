/*
 * Tracks reset-count achievements against seven thresholds from 1 to 30, starting from the count
 * saved in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetAchievementObserver : AchievementObserver {
	private const string CAPTION_KEY = "ACHIEVEMENT_CAPTION_RESET";

	private List<Achievement> _achievements = new List<Achievement> {
		new Achievement(42, 1M),
		new Achievement(43, 3M),
		new Achievement(44, 6M),
		new Achievement(45, 10M),
		new Achievement(46, 15M),
		new Achievement(47, 20M),
		new Achievement(48, 30M)
	};

	private decimal resetNum;

	private string unitTimes;
	
	protected override void Awake() {
		base.Awake();
		achievements = _achievements;

		string resetNumStr = PlayerPrefs.GetString("resetNum");
		if (resetNumStr == string.Empty) {
			resetNum = 0M;
		} else {
			resetNum = decimal.Parse(resetNumStr);
		}

		captionBase = Localize.GetString(CAPTION_KEY);
		unitTimes = Localize.GetString("UNIT_TIMES");
		captionBase = captionBase.Replace("%UNIT%", unitTimes);
	}

	protected override void Start() {
		base.Start();
		// Disabling the component stops Unity's per-frame Update, so the count is checked only
		// when Reset calls Update.
		enabled = false;
	}

	public void Reset(decimal _resetNum) {
		// Does nothing when observingIndex is -1. Otherwise the given count replaces the stored
		// one before the check.
		if (observingIndex != -1) {
			resetNum = _resetNum;
			Update();
		}
	}

	protected override string InitCaption(int _index) {
		return captionBase.Replace("%NUM%", achievements[_index].threshold.ToString("#,0"));
	}

	protected override bool CheckThreshold() {
		return resetNum >= threshold;
	}
}
