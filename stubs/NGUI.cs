// Stand-in for the NGUI interface kit, not the kit itself: its widgets only hold what they would show
// (the drawing is the renderer's and is not rebuilt), its tweens keep the way they last played, and
// UIButtonMessage passes a click, press or release on to its target as the kit does.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public float alpha = 1f;
	public float fillAmount = 1f;
}

public class UITweener : MonoBehaviour
{
	/// <summary>True once played forward, false once played back, null before.</summary>
	public bool? forward;

	public void Play(bool forward) { this.forward = forward; }
}

public class TweenPosition : UITweener { }

public class TweenScale : UITweener { }

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
	}

	void Send() { (target ?? gameObject).SendMessage(functionName, gameObject); }
}
