/*
 * Tracks item achievements on two tracks: a running total across all items, and a separate ladder
 * for each item. Subclasses set the key strings, counts and Achievement arrays before calling base
 * Awake, which loads the localized names and caption bases. Start fills in the icon names and
 * captions and picks the first locked step on every ladder, then disables the component. After
 * that, checks happen only inside AddNum, which can unlock at most one step on each track per
 * call.
 */
using UnityEngine;

public class ItemAchievementObserver : MonoBehaviour {
	protected string NAME_KEY_TOTAL;
	protected string NAME_KEY_EACH;
	protected string CAPTION_KEY_TOTAL;
	protected string CAPTION_KEY_EACH;

	protected int countAchievementsTotal;
	protected Achievement[] achievementsTotal;

	protected int countAchievementsEach;
	protected Achievement[][] achievements;

	private AchievementController achievementController;
	private int observingIndexTotal = -1;
	/// <summary>
	/// Both arrays hold one entry per item, so itemID must be below ItemController.NUM_OF_ITEMS.
	/// </summary>
	private int[] observingIndexs = new int[ItemController.NUM_OF_ITEMS];

	protected decimal totalNum;
	private decimal thresholdTotal;
	/// <summary>
	/// thresholds[i] always holds the threshold of the step that observingIndexs[i] points to.
	/// </summary>
	private decimal[] thresholds = new decimal[ItemController.NUM_OF_ITEMS];

	private string[] achievementNamesTotal;
	private string[] achievementNamesEach;

	protected string captionBaseTotal;
	protected string captionBaseEach;

	protected virtual void Awake () {
		achievementController = GetComponent<AchievementController>();

		// The arrays are sized from the counts, so a subclass must set the counts before this
		// runs.
		achievementNamesTotal = new string[countAchievementsTotal];
		achievementNamesEach = new string[countAchievementsEach];
		for ( int i = 0 ; i < countAchievementsTotal ; i++ ) {
			// Name keys are the key base plus the step number, for example NAME_KEY_TOTAL + "0".
			achievementNamesTotal[i] = Localize.GetString(NAME_KEY_TOTAL + i);
		}
		for ( int j = 0 ; j < countAchievementsEach ; j++ ) {
			achievementNamesEach[j] = Localize.GetString(NAME_KEY_EACH + j);
		}

		for ( int j = 0 ; j < ItemController.NUM_OF_ITEMS ; j++ ) {
			// -1 means no step is observed for that item yet.
			observingIndexs[j] = -1;
		}

		captionBaseTotal = Localize.GetString(CAPTION_KEY_TOTAL);
		captionBaseEach = Localize.GetString(CAPTION_KEY_EACH);
	}

	protected virtual void Start () {
		InitAchievements( ref achievementsTotal,
			countAchievementsTotal,
			ref observingIndexTotal,
			ref thresholdTotal,
			achievementNamesTotal,
			captionBaseTotal);
		
		for ( int i = 0 ; i < ItemController.NUM_OF_ITEMS ; i ++ ) {
			// Each item's display name comes from "ITEM_" plus its index and is filled into its
			// ladder's %NAME%.
			string itemBaseName = Localize.GetString( "ITEM_" + i );

			InitAchievements( ref achievements[i],
				countAchievementsEach,
				ref observingIndexs[i],
				ref thresholds[i],
				achievementNamesEach,
				captionBaseEach,
				itemBaseName);
		}

		this.enabled = false;
	}

	public void AddNum (int itemID, decimal num) {
		// The total grows by one per call whatever num is; num is only compared with the item's
		// own threshold.
		totalNum ++;
		if ( observingIndexTotal >=0 && totalNum >= thresholdTotal) {
			achievementController.UnlockAchievement( achievementsTotal[observingIndexTotal].index );

			if ( observingIndexTotal < countAchievementsTotal - 1 ) {
				observingIndexTotal ++;
				thresholdTotal = achievementsTotal[observingIndexTotal].threshold;
			} else {
				observingIndexTotal = -1;
			}
		}

		// For example, item 0 observing threshold 2: AddNum(0, 5) unlocks one step and moves to
		// threshold 5. A later call with 5 or more unlocks the next step.
		if ( observingIndexs[itemID] >= 0 && num >= thresholds[itemID]) {
			achievementController.UnlockAchievement( achievements[itemID][observingIndexs[itemID]].index );

			if ( observingIndexs[itemID] < countAchievementsEach - 1 ) {
				observingIndexs[itemID] ++;
				thresholds[itemID] = achievements[itemID][observingIndexs[itemID]].threshold;
			} else {
				observingIndexs[itemID] = -1;
			}
		}	
	}

	/// <summary>
	/// The ref parameters let one routine fill either the total-track fields or one item's array
	/// slots. An empty itemName marks the total track, which gets no %NAME% substitution.
	/// </summary>
	private void InitAchievements(ref Achievement[] _achievements, int countAchievements, ref int _observingIndex, ref decimal _threshold , string[] nameBases, string captionBase, string itemName = "") {
		if ( itemName != string.Empty ) {
			captionBase = captionBase.Replace( "%NAME%", itemName );
		}

		for ( int j = 0 ; j < countAchievements ; j++ ) {
			Achievement achievement = _achievements[j];
			
			int index = achievement.index;

			// As in the single-list observer, only the first locked step becomes the observed one.
			if ( _observingIndex == -1 && !achievementController.achievements[index].isUnlocked ) {
				_observingIndex = j;
				_threshold = achievement.threshold;
			}
			
			string aName = nameBases[j];
			if ( itemName != string.Empty ) {
				aName = aName.Replace( "%NAME%", itemName );
			}

			achievementController.achievements[index].achievementName = aName;
			achievementController.achievements[index].caption = InitCaption( ref achievement, captionBase );
		}
	}

	private string InitCaption (ref Achievement achievement, string captionBase) {
		// Fills %NUM% with the threshold, grouped and without decimals.
		return captionBase.Replace( "%NUM%", achievement.threshold.ToString("#,0") );
	}
}
