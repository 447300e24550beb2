using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the game's strings once from the text asset Resources/Localize, one KEY=text a line; an
/// unknown key reads as itself.
/// </summary>
public static class Localize {

	static Dictionary<string, string> strings;	// キーごとの文字列

	public static string GetString (string key) {
		if(strings == null) {
			strings = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>("Localize");
			foreach(string line in asset.text.Split('\n')) {
				int index = line.IndexOf('=');
				if(index > 0) {
					strings[line.Substring(0, index)] = line.Substring(index + 1).TrimEnd('\r');
				}
			}
		}
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}
}
