/*
 * Floats its object 2.5 units up with an ease-out over 1.3 seconds and fades its alpha to 0.3 over
 * 1.5 seconds, then destroys the object when the fade ends.
 */
using UnityEngine;
using System.Collections;

public class FloatLabel : MonoBehaviour {

	void Start () {
		Hashtable hash = new Hashtable();
		hash.Add("x", 0f);
		hash.Add("y", 2.5f);
		hash.Add("z", 0f);
		hash.Add("time", 1.3f);
		hash.Add("easetype", iTween.EaseType.easeOutQuad);
		iTween.MoveBy(gameObject, hash);
		hash.Clear();
		hash.Add("a", 0.3f);
		hash.Add("time", 1.5f);
		iTween.ColorTo(gameObject, hash);
		Destroy(gameObject, 1.5f);
	}
	
}
