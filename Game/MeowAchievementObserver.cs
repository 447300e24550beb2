/*
 * Tracks meow-count achievements by comparing the session's points plus the saved total against
 * twelve thresholds, from 1 up to decimal.MaxValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MeowAchievementObserver : AchievementObserver {
	private const string CAPTION_KEY = "ACHIEVEMENT_CAPTION_MEOW";

	private List<Achievement> _achievements = new List<Achievement> {
		new Achievement(0, 1M),
		new Achievement(1, 100M),
		new Achievement(2, 1000M),
		new Achievement(3, 10000M),
		new Achievement(4, 1000000M),
		new Achievement(5, 100000000M),
		new Achievement(6, 1000000000000M),
		new Achievement(7, 1000000000000000M),
		new Achievement(8, 1000000000000000000M),
		new Achievement(9, 1000000000000000000000M),
		new Achievement(10, 1000000000000000000000000M),
		new Achievement(11, decimal.MaxValue)
	};

	private decimal totalMeowBase;

	private string unitMeow;
	
	protected override void Awake() {
		base.Awake();
		achievements = _achievements;

		string totalMeowStr = PlayerPrefs.GetString("totalMeow");
		if (totalMeowStr == string.Empty) {
			totalMeowBase = 0M;
		} else {
			totalMeowBase = decimal.Parse(totalMeowStr);
		}

		captionBase = Localize.GetString(CAPTION_KEY);
		unitMeow = Localize.GetString("UNIT_MEOW");
		captionBase = captionBase.Replace("%UNIT%", unitMeow);
	}

	/// <summary>
	/// Unlocks the last entry, the decimal.MaxValue one, directly and without a threshold check.
	/// </summary>
	public void OnMeowMax() {
		achievementController.UnlockAchievement(achievements[achievements.Count - 1].index);
	}

	protected override string InitCaption(int _index) {
		return captionBase.Replace("%NUM%", achievements[_index].threshold.ToString("#,0"));
	}

	protected override bool CheckThreshold() {
		try {
			// For example, a saved 900 plus 150 earned meets the 1,000 threshold. A sum beyond the
			// decimal range throws, and that counts as reached.
			return gameController.totalPoint + totalMeowBase >= threshold;
		} catch (OverflowException) {
			return true;
		}
	}
}
