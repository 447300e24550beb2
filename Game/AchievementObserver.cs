/*
 * Base for observers that walk an ordered list of achievements, watching one entry at a time.
 * Subclasses set achievements in Awake and supply the caption text and the threshold test. Start
 * names and captions every slot and picks the first still-locked entry. Update unlocks that entry
 * once CheckThreshold passes, moves on to the next threshold, and disables itself after the last
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AchievementObserver : MonoBehaviour {
	protected List<Achievement> achievements;
	protected int observingIndex = -1;
	protected GameController gameController;
	protected AchievementController achievementController;

	protected string captionBase;
	protected decimal threshold;

	protected abstract string InitCaption (int _index);
	protected abstract bool CheckThreshold ();	

	protected virtual void Awake () {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		achievementController = GetComponent<AchievementController>();
	}

	protected virtual void Start () {
		for ( int j = 0 ; j < achievements.Count ; j++ ) {
			Achievement achievement = achievements[j];
			int index = achievement.index;
			// Only the first locked entry is chosen. For example, if entries 0 and 2 are unlocked,
			// entry 1 is observed.
			if ( observingIndex == -1 && !achievementController.achievements[index].isUnlocked ) {
				observingIndex = j;
				threshold = achievement.threshold;
			}

			achievementController.achievements[index].achievementName = Localize.GetString( "ACHIEVEMENT_" + index );
			achievementController.achievements[index].caption = InitCaption(j);
		}
		if ( observingIndex == -1 ) this.enabled = false;
	}

	protected void Update () {
		// At most one step is unlocked per call, so crossing several thresholds at once unlocks
		// them over successive calls.
		if ( observingIndex >= 0 && CheckThreshold() ) {
			achievementController.UnlockAchievement( achievements[observingIndex].index );

			if ( observingIndex < achievements.Count - 1 ) {
				observingIndex ++;
				threshold = achievements[observingIndex].threshold;
			} else {
				observingIndex = -1;
				this.enabled = false;
			}
		}
	}
}
