/*
 * Forwards game requests for banner ads, social sharing and score boards to static methods of Java
 * plugin classes through Unity's Android bridge. A static constructor fetches the current Android
 * activity once, and the calls that need it share that reference. Each method creates a new class
 * handle, makes one static call, then disposes the handle.
 */
using UnityEngine;

public class Binding {

	static AndroidJavaObject activity;

	/// <summary>
	/// Runs once before any member of this class is first used, so activity is already set when a
	/// method passes it.
	/// </summary>
	static Binding()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");

	}

	public static void initAdBanner(){

		AndroidJavaClass adBanner = new AndroidJavaClass ("com.norlarix.nativeplugin.AdController");
		adBanner.CallStatic ("initAdBanner", activity, "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", null);
		adBanner.Dispose ();
	}

	public static void moveOffBanners(){

		AndroidJavaClass adBanner = new AndroidJavaClass ("com.norlarix.nativeplugin.AdController");
		adBanner.CallStatic ("moveOffBanner");
		adBanner.Dispose ();
	}

	public static void share(string text, string hashTag){

		string url = "http://link.example/share";
		// Appends a platform tag, so "#Cats" becomes "#Cats #Android".
		hashTag = hashTag + " #Android";
		AndroidJavaClass share = new AndroidJavaClass ("com.norlarix.nativeplugin.SNSController");
		// Passes null where the other overload passes a path.
		share.CallStatic ("share", activity, text, hashTag, url, null);
		share.Dispose ();
	}

	public static void share(string text, string hashTag, string path){
		
		string url = "http://link.example/share";
		hashTag = hashTag + " #Android";
		AndroidJavaClass share = new AndroidJavaClass ("com.norlarix.nativeplugin.SNSController");
		// Passes path unchanged as the last argument.
		share.CallStatic ("share", activity, text, hashTag, url, path);
		share.Dispose ();

	}

	public static void initRanking(){
		AndroidJavaClass ranking = new AndroidJavaClass ("com.norlarix.nativeplugin.ScoreCenterController");
		// Among the score calls, only this one passes the activity.
		ranking.CallStatic ("initScoreCenter", activity);
		ranking.Dispose ();
	}

	public static void reportScoreClears(int clears){
		AndroidJavaClass ranking = new AndroidJavaClass ("com.norlarix.nativeplugin.ScoreCenterController");
		// The identifier string picks the board, and clears is the score sent to it.
		ranking.CallStatic ("reportScore", "com.norlarix.CatClicker.Clears", clears);
		ranking.Dispose ();
	}

	public static void reportScoreAchievements(int _achievements){
		AndroidJavaClass ranking = new AndroidJavaClass ("com.norlarix.nativeplugin.ScoreCenterController");
		ranking.CallStatic ("reportScore", "com.norlarix.CatClicker.Achievements", _achievements);
		ranking.Dispose ();
	}

	public static void reportAchievement(int numAchievements, int maxAchievements){

	}

	public static void LoadAchievements(){

	}

	public static void showLeaderboard(){
		AndroidJavaClass ranking = new AndroidJavaClass ("com.norlarix.nativeplugin.ScoreCenterController");
		// Opens the board with the same identifier that reportScoreAchievements uses, not the
		// clears board.
		ranking.CallStatic ("showLeaderBoard", "com.norlarix.CatClicker.Achievements");
		ranking.Dispose ();
	}

}
