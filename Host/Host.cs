using UnityEngine;

/// <summary>
/// Input and inspection as a player meets them: UI clicks, touches on 3D objects, and what is shown.
/// </summary>
public static class Host {

	/// <summary>
	/// A click on the shown object at PATH: OnClick to the object, then its button's targets. A
	/// button that is off takes no click.
	/// </summary>
	public static void Click (string path) {
		GameObject go = GameObject.Find(path);
		if(!Shown(go)) {
			Engine.Print("hidden " + path);
			return;
		}
		UIButton button = go.GetComponent<UIButton>();
		if(button && !button.isEnabled) {
			Engine.Print("disabled " + path);
			return;
		}
		go.SendMessage("OnClick");
		if(button) {
			foreach(EventDelegate target in button.onClick.ToArray()) target.Execute();
		}
	}

	/// <summary>
	/// A touch on a shown 3D object, as the engine's OnMouseDown.
	/// </summary>
	public static void Tap (string name) {
		GameObject go = GameObject.Find(name);
		Renderer renderer = go ? go.GetComponent<Renderer>() : null;
		if(!go || (renderer && !renderer.enabled)) {
			Engine.Print("hidden " + name);
			return;
		}
		Input.mousePosition = new Vector3(160, 240, 0);
		go.SendMessage("OnMouseDown");
	}

	/// <summary>
	/// Prints every shown label and text mesh as "PATH: text" and every shown sprite as
	/// "PATH [spriteName]", under PATH or in the whole scene.
	/// </summary>
	public static void Show (string under) {
		foreach(GameObject go in Engine.objects.ToArray()) {
			if(!Shown(go)) continue;
			string path = Path(go.transform);
			if(under != null && path != under && !path.StartsWith(under + "/")) continue;
			UILabel label = go.GetComponent<UILabel>();
			TextMesh mesh = go.GetComponent<TextMesh>();
			UISprite sprite = go.GetComponent<UISprite>();
			if(label && label.enabled) Engine.Print(path + ": " + label.text);
			if(mesh) Engine.Print(path + ": " + mesh.text);
			if(sprite && sprite.enabled) Engine.Print(path + " [" + sprite.spriteName + "]");
		}
	}

	/// <summary>
	/// Active, and not under a widget whose anchors lie wholly off the 0..1 screen (a closed slide
	/// panel or a banner waiting above the screen).
	/// </summary>
	static bool Shown (GameObject go) {
		if(!go || !go.activeInHierarchy) return false;
		for(Transform t = go.transform; t != null; t = t.parent) {
			UIWidget w = t.GetComponent<UIWidget>();
			if(w && (w.rightAnchor.relative <= 0f || w.leftAnchor.relative >= 1f || w.topAnchor.relative <= 0f || w.bottomAnchor.relative >= 1f)) return false;
		}
		return true;
	}

	public static string Path (Transform t) {
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
