// Stand-in for NGUI's widgets (not NGUI's code): anchors, colour, text, sprite names and buttons as
// plain data, with the button's click targets. No namespace, as NGUI has none.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum Pivot { Center, Left }

	/// <summary>
	/// One side's anchor; relative is the fraction of the parent's size it sits at.
	/// </summary>
	public class AnchorPoint {
		public float relative;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint { relative = 1f };
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint { relative = 1f };
	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

/// <summary>
/// A method on a target behaviour, called by name when the button is clicked.
/// </summary>
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate (MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute () {
		Engine.Call(target, methodName, null);
	}
}

public class UIButton : MonoBehaviour {
	/// <summary>
	/// False turns the button's collider off, so it takes no click.
	/// </summary>
	public bool isEnabled = true;
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.gray;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public void UpdateColor (bool instant) {
	}
}
