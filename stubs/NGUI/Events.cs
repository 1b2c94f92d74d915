// Stand-in for the NGUI toolkit: touch events (UICamera, UIButton, UIButtonMessage, UIEventListener) and input widgets (UIInput, UIPopupList).
using UnityEngine;

// Delivers touches to objects as NGUI does, by the messages OnPress(bool) and OnClick; the host or a test calls Click / Press.
// A disabled UICamera above the object takes no touches.
public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
	public static int currentTouchID = -1;
	public static Camera currentCamera;
	public static Vector2 lastTouchPosition = Vector2.zero;

	// a touch down and up on go, then OnClick; nothing when go is inactive, its collider is off, its button is disabled
	// or its UICamera is off
	public static bool Click(GameObject go)
	{
		if (!Touchable(go)) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	public static bool Press(GameObject go, bool isPressed)
	{
		if (!Touchable(go)) return false;
		go.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	static bool Touchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		var cam = go.FindInParents<UICamera>();
		if (cam != null && !cam.enabled) return false;
		var col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		var button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return false;
		lastHit = new RaycastHit { collider = col, point = go.transform.position };
		return true;
	}
}

// Tints its target by state; isEnabled turns the collider (and so the touches) on or off.
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = Color.white;
	public Color pressed = Color.grey;
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	bool mEnabled = true;
	[System.NonSerialized] bool mStarted;
	[System.NonSerialized] Color mDefaultColor = Color.white;

	public bool isEnabled
	{
		get
		{
			var col = GetComponent<Collider>();
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			var col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			UpdateColor(value, false);
		}
	}

	UIWidget Target()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		var w = tweenTarget.GetComponent<UIWidget>();
		if (w != null && !mStarted) { mStarted = true; mDefaultColor = w.color; }
		return w;
	}

	void Tint(Color c, bool immediate)
	{
		var w = Target();
		if (w == null) return;
		if (immediate) w.color = c;
		else TweenColor.Begin(tweenTarget, duration, c);
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		Target();
		Tint(shouldBeEnabled ? mDefaultColor : disabledColor, immediate);
	}

	public void OnHover(bool isOver)
	{
		if (isEnabled) { Target(); Tint(isOver ? hover : mDefaultColor, false); }
	}

	public void OnPress(bool isPressed)
	{
		if (isEnabled) { Target(); Tint(isPressed ? pressed : mDefaultColor, false); }
	}
}

// Sends functionName to target (its own object when unset) on the chosen touch event, with its own object as the argument.
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// Hands the touch events of its object to delegates.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		var listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// A text field: typed characters go through validator and maxChars; Submit sends functionName with the text to eventReceiver (its own object when unset).
public class UIInput : MonoBehaviour
{
	public delegate char Validator(string currentText, char nextChar);

	public UILabel label;
	public string defaultText = "";
	public int maxChars;
	public Validator validator;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; if (label != null) label.text = mText.Length > 0 ? mText : defaultText; }
	}

	// types s at the end of the text
	public void Insert(string s)
	{
		string t = mText;
		foreach (char ch in s ?? "")
		{
			if (maxChars > 0 && t.Length >= maxChars) break;
			char c = validator != null ? validator(t, ch) : ch;
			if (c != '\0') t += c;
		}
		text = t;
	}

	public void Submit()
	{
		(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}
}

// A choice list: setting selection sends functionName with it to eventReceiver.
public class UIPopupList : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	[SerializeField] string mSelection = "";

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// The object that dragged items are moved under while they are dragged.
public class DragDropRoot : MonoBehaviour
{
	public static Transform root;

	void Awake() { root = transform; }
}
