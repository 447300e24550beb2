/*
 * Shows the activity indicator, then after 0.1 s loads the scene named in the static levelName,
 * which callers set beforehand.
 */
using UnityEngine;

public class TransitionController : MonoBehaviour {

	public static string levelName = "Title";

	void Start()
	{
		Handheld.StartActivityIndicator();
		Invoke("LoadLevel", 0.1f);
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	void LoadLevel()
	{
		Application.LoadLevel(levelName);
	}
}
