// Stand-in for NGUI 3.x buttons, toggles and UICamera (Tasharen): clicks arrive as the "OnClick" message; nothing drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Disabled }

	protected State mState;
	protected bool mInitDone;
	protected UIWidget mWidget;
	Color mDefaultColor = Color.white;

	public Color defaultColor
	{
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			State st = mState;
			mState = State.Disabled;
			SetState(st, false);
		}
	}

	void Awake() { if (!mInitDone) OnInit(); }

	protected virtual void OnInit()
	{
		mInitDone = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	// NGUI fades the colour over 0.2 s; here it is applied at once.
	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		if (mState == state) return;
		mState = state;
		if (mWidget != null) mWidget.color = state == State.Disabled ? Color.grey : mDefaultColor;
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	UISprite mSprite;
	string mNormalSprite;

	// Enabled component whose collider (if it has one) is enabled.
	public bool isEnabled { get { return enabled && NGUITools.ColliderOn(gameObject); } }

	public string normalSprite
	{
		set
		{
			if (!mInitDone) OnInit();
			bool showing = mSprite != null && !string.IsNullOrEmpty(mNormalSprite) && mNormalSprite == mSprite.spriteName;
			mNormalSprite = value;
			if (showing || mState == State.Normal) SetSprite(value);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		SetSprite(mNormalSprite);
	}

	void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value) Set(value);
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// As NGUI: the starting state is applied through Set, so onChange fires once at Start.
	void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled && NGUITools.ColliderOn(gameObject)) value = !value;
	}

	// Turning one on first turns off the others of its group (each firing its own onChange).
	// onChange does not fire for changes made from inside another toggle's onChange.
	public void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			list.RemoveAll(t => t == null);
			for (int i = 0, imax = list.Count; i < imax; )
			{
				UIToggle cb = list[i];
				if (cb != this && cb.group == group) cb.Set(false);
				if (list.Count != imax) { imax = list.Count; i = 0; }
				else ++i;
			}
		}
		mIsActive = state;
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = null; }
	}
}

public class UICamera : MonoBehaviour
{
	// The camera that delivers NGUI events: the Camera on the UICamera object.
	public static Camera currentCamera;

	void Awake() { currentCamera = GetComponent<Camera>(); }
}

public class UIScrollView : MonoBehaviour
{
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// True unless the object has a collider and none of its colliders is enabled (NGUI only clicks through enabled colliders).
	internal static bool ColliderOn(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		Collider2D c2 = go.GetComponent<Collider2D>();
		if (c == null && c2 == null) return true;
		return (c != null && c.enabled) || (c2 != null && c2.enabled);
	}
}
