/*
 * Value type that bundles an icon name, two localization keys and a URL, all set by its
 * constructor.
 */
using UnityEngine;

public struct App {
	public string iconName;
	public string appNameKey;
	public string captionKey;
	public string url;

	public App(string _iconName, string _appNameKey, string _captionKey, string _url) {
		iconName = _iconName;
		appNameKey = _appNameKey;
		captionKey = _captionKey;
		url = _url;
	}
}
