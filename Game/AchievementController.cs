/*
 * Keeps one AchievementIcon per achievement slot, stores each slot's unlocked flag in PlayerPrefs
 * under "Achievement-" plus its index, and forwards game events to the observer components on the
 * same object. Observers call UnlockAchievement, which updates the icon, saves the flag and queues
 * the name for the banner. The banner and EndShowBanner then step through that queue one name at a
 * time. The panel slides by tweening its bottom anchor one full relative unit, and paging shows 40
 * icons per page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementController : MonoBehaviour {
	public GameObject panel;
	public GameObject menuPanel;
	public Transform iconsRoot;
	public PageButton pageButton;
	public AchievementBanner banner;

	/// <summary>
	/// Awake looks up one child per slot under iconsRoot, named "Icon1" through "Icon243", so that
	/// many icons must exist.
	/// </summary>
	public static int NUM_OF_ACHIEVEMENTS = 243;
	private static int NUM_OF_ICONS_PER_PAGE = 40;

	[HideInInspector]
	public List<AchievementIcon> achievements;

	private TouchAchievementObserver touchAchievementObserver;
	private BallAchievementObserver ballAchievementObserver;
	private ResetAchievementObserver resetAchievementObserver;
	private ItemNumAchievementObserver itemNumAchievementObserver;
	private ItemLevelAchievementObserver itemLevelAchievementObserver;

	private List<string> queueBanner = new List<string>();

	private UIWidget widget;
	private float panelSize;
	private GameObject hideButton;

	private void Awake() {
		touchAchievementObserver = GetComponent<TouchAchievementObserver>();
		ballAchievementObserver = GetComponent<BallAchievementObserver>();
		resetAchievementObserver = GetComponent<ResetAchievementObserver>();
		itemNumAchievementObserver = GetComponent<ItemNumAchievementObserver>();
		itemLevelAchievementObserver = GetComponent<ItemLevelAchievementObserver>();

		achievements = new List<AchievementIcon>(NUM_OF_ACHIEVEMENTS);
		for ( int i = 0 ; i < NUM_OF_ACHIEVEMENTS ; i++ ) {
			// Child names are 1-based while ids and save keys are 0-based: slot 0 is "Icon1" and
			// is saved as "Achievement-0".
			AchievementIcon icon = iconsRoot.FindChild( "Icon" + (i + 1) ).GetComponent<AchievementIcon>();
			icon.id = i;
			// GetInt returns 0 for a missing key, so a slot that was never saved starts locked.
			icon.isUnlocked = PlayerPrefs.GetInt ("Achievement-" + i) != 0;
			achievements.Add(icon);
		}

		hideButton = panel.transform.FindChild("HideButton").gameObject;
	}

	private void Start() {
		widget = panel.GetComponent<UIWidget>();
		// The panel's height is kept so that MovePage can move the top anchor together with the
		// bottom one.
		panelSize = widget.topAnchor.relative - widget.bottomAnchor.relative;

		// Hides every icon outside the current page before the panel is switched off.
		OnPageMoved();
		panel.SetActive(false);
	}

	public void Touch () {
		touchAchievementObserver.Touch();
	}

	public void GetBall () {
		ballAchievementObserver.GetBall();
	}

	public void Reset (decimal resetNum) {
		resetAchievementObserver.Reset(resetNum);
	}

	public void AddItem (int itemID , decimal num) {
		itemNumAchievementObserver.AddNum(itemID, num);
	}

	public void ItemLevelUp (int itemID, decimal level) {
		itemLevelAchievementObserver.AddNum(itemID, level);
	}

	public void OnMeowMax () {
		GetComponent<MeowAchievementObserver>().OnMeowMax();
	}

	/// <summary>
	/// index is the achievement slot, 0 to 242. The saved flag is written at once, and the name is
	/// queued for the banner even if another banner is showing.
	/// </summary>
	public void UnlockAchievement (int index) {
		achievements[index].Unlock();
		PlayerPrefs.SetInt("Achievement-" + index, 1);
		ShowBanner(achievements[index].achievementName);
	}

	public int GetNumOfUnlockedAchievements () {
		int num = 0;
		for ( int i = 0 ; i < NUM_OF_ACHIEVEMENTS ; i++ ) {
			if (achievements[i].isUnlocked) num++;
		}
		return num;
	}
	
	public void ShowAchievementPanel () {
		AudioManager.PlayButtonSE();

		menuPanel.SetActive(false);
		panel.SetActive(true);

		hideButton.SetActive(true);
		// A movement of +1 raises the bottom anchor by one relative unit. The panel is activated
		// before the move so it is visible while sliding.
		MovePanel( 1 );

		int num = GetNumOfUnlockedAchievements();
		Binding.reportScoreAchievements(num);
		Binding.reportAchievement(num, NUM_OF_ACHIEVEMENTS);
	}

	public void HideAchievementPanel () {
		AudioManager.PlayButtonSE();

		MovePanel( -1 );

		hideButton.SetActive(false);
		menuPanel.SetActive(true);
	}

	/// <summary>
	/// Only activates icons; icons on other pages keep their state until OnPageMoved runs. For
	/// example, page 2 gives startIndex 80, so icons 80 to 119 are switched on.
	/// </summary>
	public void OnPageMove () {
		int startIndex = pageButton.page * NUM_OF_ICONS_PER_PAGE;
		for ( int i = 0 ; i < NUM_OF_ACHIEVEMENTS ; i++ ) {
			AchievementIcon icon = achievements[i];
			if ( i >= startIndex && i < startIndex + NUM_OF_ICONS_PER_PAGE ) {
				icon.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// The counterpart of OnPageMove, which only deactivates. Together they leave exactly the
	/// current page's 40 icons active.
	/// </summary>
	public void OnPageMoved () {
		int startIndex = pageButton.page * NUM_OF_ICONS_PER_PAGE;
		for ( int i = 0 ; i < NUM_OF_ACHIEVEMENTS ; i++ ) {
			AchievementIcon icon = achievements[i];
			if ( i < startIndex || i >= startIndex + NUM_OF_ICONS_PER_PAGE ) {
				icon.gameObject.SetActive(false);
			}
		}
	}

	public void OnClickAchievementIcon (int id) {
		// Integer division rounds the id down to its page's first slot. Id 87 gives 80, so icons
		// 80 to 119 are reset. On the last page, 240 to 279 stops at 243.
		int startIndex = (id/NUM_OF_ICONS_PER_PAGE) * NUM_OF_ICONS_PER_PAGE;
		for ( int i = startIndex ; i < startIndex + NUM_OF_ICONS_PER_PAGE ; i++ ) {
			if (i >= NUM_OF_ACHIEVEMENTS) break;
			
			achievements[i].ResetColor();
		}
	}

	/// <summary>
	/// The banner calls this by SendMessage. After a 0.5 s gap the head of the queue is removed and
	/// the next name is shown. Only when the queue is empty is the unlocked count reported.
	/// </summary>
	public IEnumerator EndShowBanner (string name) {
		yield return new WaitForSeconds( 0.5f );

		queueBanner.Remove(name);

		if ( queueBanner.Count > 0 ) {
			banner.ShowAchievement(queueBanner[0]);
		} else {
			int num = GetNumOfUnlockedAchievements();
			Binding.reportScoreAchievements(num);
			Binding.reportAchievement(num, NUM_OF_ACHIEVEMENTS);
		}
	}

	private void ShowBanner ( string name ) {
		// queueBanner[0] is always the name on screen or in its 0.5 s gap, so a new banner starts only
		// when nothing is showing; later names wait in the queue.
		if ( queueBanner.Count == 0 ) {
			banner.ShowAchievement(name);
		}
		queueBanner.Add(name);
	}

	private void MovePanel (float movement) {
		Hashtable hash = new Hashtable ();
		// The tween runs from the current bottom anchor to that value plus movement over 0.2 s.
		// MovePage receives each step, and PageMoved receives the movement.
		hash.Add("from", widget.bottomAnchor.relative);
		hash.Add("to", widget.bottomAnchor.relative + movement );
		hash.Add("time", 0.2f);
		hash.Add("onupdate", "MovePage");
		hash.Add("oncomplete", "PageMoved");
		hash.Add("oncompleteparams", movement);
		iTween.ValueTo (gameObject, hash);
	}

	private void MovePage (float relative) {
		widget.topAnchor.relative = relative + panelSize;
		widget.bottomAnchor.relative = relative;
	}

	private void PageMoved (float movement) {
		// Only a downward move turns the panel off, and only after the tween ends, so it stays
		// visible while sliding out.
		if ( movement < 0 ) {
			panel.SetActive(false);
		}
	}
}
