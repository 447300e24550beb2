/*
 * Displays one block of statistics through child UILabel components and, while enabled, advances
 * its own meow, elapsed time and play time every frame between full refreshes. StatsController
 * writes the public fields and calls UpdateLabel, and enabling the component starts the per-frame
 * ticking. The reset-count and reset-bonus labels are optional and are skipped when the child is
 * absent.
 */
using UnityEngine;
using System;

public class StatsPanel : MonoBehaviour {

	public	bool		isPrevious;

	// Properties
	[HideInInspector]
	public decimal	baseMeow;
	[HideInInspector]
	public decimal	meow;
	[HideInInspector]
	public TimeSpan	elapsedTime;
	[HideInInspector]
	public TimeSpan	playTime;
	[HideInInspector]
	public decimal	touchNum;
	[HideInInspector]
	public decimal	itemNum;
	[HideInInspector]
	public decimal	levelUpNum;
	[HideInInspector]
	public decimal	ballNum;
	[HideInInspector]
	public decimal	resetNum;
	[HideInInspector]
	public decimal	resetBonus;
	
	UILabel labelMeow;
	UILabel labelElapsedTime;
	UILabel labelPlayTime;
	UILabel labelTouchNum;
	UILabel labelItemNum;
	UILabel labelLevelUp;
	UILabel labelBallNum;
	UILabel labelResetNum;
	UILabel	labelResetBonus;

	GameController	gameController;
	
	string	unitDay;
	string	unitTimes;
	string	unitNum;

	/// <summary>
	/// Child labels are found by name, and only LabelResetNum and LabelResetBonus may be missing.
	/// The component starts disabled so nothing ticks until StatsController enables it.
	/// </summary>
	void Awake()
	{
		gameController	= GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		labelMeow		= transform.FindChild("LabelMeow").GetComponent<UILabel>();
		labelElapsedTime= transform.FindChild("LabelElapsedTime").GetComponent<UILabel>();
		labelPlayTime	= transform.FindChild("LabelPlayTime").GetComponent<UILabel>();
		labelTouchNum	= transform.FindChild("LabelTouchNum").GetComponent<UILabel>();
		labelItemNum	= transform.FindChild("LabelItemNum").GetComponent<UILabel>();
		labelLevelUp	= transform.FindChild("LabelLevelUp").GetComponent<UILabel>();
		labelBallNum	= transform.FindChild("LabelBallNum").GetComponent<UILabel>();
		Transform tmpTransform = transform.FindChild("LabelResetNum");
		if(tmpTransform)	labelResetNum = tmpTransform.GetComponent<UILabel>();
		tmpTransform = transform.FindChild("LabelResetBonus");
		if(tmpTransform)	labelResetBonus = tmpTransform.GetComponent<UILabel>();
		
		this.enabled	= false;

		// The day unit is padded on both sides to separate days from the clock; the other units
		// get a leading space, and TrimEnd turns an empty translation (" ") into an empty suffix.
		unitDay		= " " + Localize.GetString("UNIT_DAYS") + " ";
		unitTimes	= " " + Localize.GetString("UNIT_TIMES");
		unitNum		= " " + Localize.GetString("UNIT_NUM");

		unitTimes = unitTimes.TrimEnd(' ');
		unitNum = unitNum.TrimEnd(' ');
	}

	void Start()
	{
		// Keeps the previous panel from ticking.
		if (isPrevious)	this.enabled = false;
	}

	void Update()
	{
		PartialUpdate(Time.deltaTime);
	}

	public void UpdateLabel()
	{
		labelMeow.text		= meow.ToString("#,0");
		labelElapsedTime.text	= FormatTimeSpan(elapsedTime);
		labelPlayTime.text		= FormatTimeSpan(playTime);
		labelTouchNum.text		= touchNum.ToString("#,0") + unitTimes;
		labelItemNum.text		= itemNum.ToString("#,0") + unitNum;
		labelLevelUp.text		= levelUpNum.ToString("#,0") + unitTimes;
		labelBallNum.text		= ballNum.ToString("#,0") + unitNum;
		if(labelResetNum)	labelResetNum.text	= resetNum.ToString("#,0") + unitTimes;
		if(labelResetBonus)	labelResetBonus.text= "+ " + resetBonus.ToString("#,0.00") + " %";
	}

	/// <summary>
	/// Advances only meow and the two time spans; the other labels change only through UpdateLabel.
	/// </summary>
	void PartialUpdate(float deltaTime)
	{
		// Seconds times 1e7 gives 100 ns ticks, so 0.02 s becomes 200000 ticks.
		TimeSpan	deltaTimeSpan = new TimeSpan((long)(deltaTime * 1e7f));

		try {
			// Pinned at decimal.MaxValue on overflow; unlike StatsController.AllUpdate, this path
			// does not call Ending.
			meow = baseMeow + gameController.totalPoint;
		} catch (OverflowException) {
			meow = decimal.MaxValue;
		}
		elapsedTime		+= deltaTimeSpan;
		playTime		+= deltaTimeSpan;

		labelMeow.text	= meow.ToString("#,0");
		labelElapsedTime.text	= FormatTimeSpan(elapsedTime);
		labelPlayTime.text		= FormatTimeSpan(playTime);
	}

	/// <summary>
	/// Example: 1 day, 2 h, 3 min and 4 s give 1, the day unit, then 02 : 03 : 04.
	/// </summary>
	string FormatTimeSpan(TimeSpan timeSpan)
	{
		return timeSpan.Days + unitDay + timeSpan.Hours.ToString("00") + " : " + timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");
	}
}
