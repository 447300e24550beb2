// Small working replacement for iTween (not iTween's code): each tween is a component on its
// object that moves a value, position (to or by), colour alpha, rotation or scale over frames, after an
// optional delay and with an ease, and calls back by message. A tween takes its settings when it
// is made, so the caller may reuse its Hashtable.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInQuad, easeOutQuad }

	float elapsed, delay, time;
	EaseType ease;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;
	Action<float> apply;

	public static void ValueTo (GameObject target, Hashtable args) {
		float from = (float)args["from"], to = (float)args["to"];
		string onUpdate = (string)args["onupdate"];
		Launch(target, args, e => { if(onUpdate != null) target.SendMessage(onUpdate, from + (to - from) * e); });
	}

	/// <summary>
	/// Moves to the axes among "x", "y" and "z" that are given.
	/// </summary>
	public static void MoveTo (GameObject target, Hashtable args) {
		Transform t = target.transform;
		Vector3 from = t.position;
		Vector3 to = new Vector3(Axis(args, "x", from.x), Axis(args, "y", from.y), Axis(args, "z", from.z));
		Launch(target, args, e => t.position = from + (to + from * -1f) * e);
	}

	/// <summary>
	/// Moves by the amounts among "x", "y" and "z" that are given.
	/// </summary>
	public static void MoveBy (GameObject target, Hashtable args) {
		Transform t = target.transform;
		Vector3 from = t.position;
		Vector3 by = new Vector3(Axis(args, "x", 0f), Axis(args, "y", 0f), Axis(args, "z", 0f));
		Launch(target, args, e => t.position = from + by * e);
	}

	/// <summary>
	/// Fades the alpha ("a") of the object's renderer material or text mesh.
	/// </summary>
	public static void ColorTo (GameObject target, Hashtable args) {
		Renderer renderer = target.GetComponent<Renderer>();
		TextMesh mesh = target.GetComponent<TextMesh>();
		float to = (float)args["a"];
		float from = renderer ? renderer.material.color.a : mesh ? mesh.color.a : 1f;
		Launch(target, args, e => {
			float a = from + (to - from) * e;
			if(renderer) renderer.material.color = Alpha(renderer.material.color, a);
			if(mesh) mesh.color = Alpha(mesh.color, a);
		});
	}

	public static void RotateTo (GameObject target, Vector3 rotation, float time) {
		Hashtable args = new Hashtable();
		args.Add("time", time);
		Transform t = target.transform;
		Vector3 from = t.rotation.eulerAngles;
		Launch(target, args, e => t.rotation = new Quaternion(from + (rotation + from * -1f) * e));
	}

	/// <summary>
	/// Shakes the scale by up to "amount", less as time runs, and ends at the original scale.
	/// </summary>
	public static void ShakeScale (GameObject target, Hashtable args) {
		Transform t = target.transform;
		Vector3 scale = t.localScale;
		Vector3 amount = (Vector3)args["amount"];
		Launch(target, args, e => t.localScale = e >= 1f ? scale : scale + amount * (UnityEngine.Random.Range(-1f, 1f) * (1f - e)));
	}

	public static void Stop (GameObject target) {
		foreach(iTween tween in target.GetComponents<iTween>()) {
			tween.apply = null;
			Destroy(tween);
		}
	}

	static Color Alpha (Color color, float a) {
		return new Color(color.r, color.g, color.b, a);
	}

	static float Axis (Hashtable args, string key, float current) {
		return args.ContainsKey(key) ? (float)args[key] : current;
	}

	static void Launch (GameObject target, Hashtable args, Action<float> apply) {
		iTween tween = target.AddComponent<iTween>();
		tween.delay = args.ContainsKey("delay") ? (float)args["delay"] : 0f;
		tween.time = args.ContainsKey("time") ? (float)args["time"] : 1f;
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.onComplete = (string)args["oncomplete"];
		tween.onCompleteTarget = (GameObject)args["oncompletetarget"] ?? target;
		tween.onCompleteParams = args["oncompleteparams"];
		tween.apply = apply;
	}

	void Update () {
		if(apply == null) return;
		elapsed += Time.deltaTime;
		if(elapsed < delay) return;
		float p = time <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / time);
		apply(ease == EaseType.easeInQuad ? p * p : ease == EaseType.easeOutQuad ? p * (2f - p) : p);
		if(p < 1f) return;
		apply = null;
		Destroy(this);
		if(onComplete != null) onCompleteTarget.SendMessage(onComplete, onCompleteParams);
	}
}
