/*
 * An NGUI button that reacts to hover, press and click only while both the component and its
 * collider are enabled. On click it publishes itself in the static current field while the onClick
 * delegates run, then clears it. Being enabled or disabled is shown by tweening the target's
 * colour.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script should be attached to a BUTTON game object along with a collider. The script
/// assumes that its game object has some kind of image as a child object, since the button
/// will likely consist of the background and the text label displaying its name.
/// You can then attach events to the button for click events.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	/// <summary>
	/// Current button in the successfull click event.
	/// </summary>
	public static UIButton current;
	
	public Color disabledColor = Color.grey;

	/// <summary>
	/// The new modifier hides a same-named member of the base class. OnClick here runs this list.
	/// </summary>
	public new List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>
	/// Custom enabled logic.
	/// </summary>

	protected override void OnEnable ()
	{
		// When disabled, the disabled colour is applied at once. When enabled, a highlighted
		// button defers to the base behaviour and any other tweens back to its default colour.
		if (isEnabled)
		{
			if (mStarted)
			{
				if (mHighlighted)
					base.OnEnable();
				else
					UpdateColor(true, false);
			}
		}
		else
		{
			UpdateColor(false, true);
		}
	}

	public override void OnHover (bool isOver)
	{
		if (isEnabled)
			base.OnHover(isOver);
	}

	public override void OnPress (bool isPressed)
	{
		if (isEnabled)
			base.OnPress(isPressed);
	}

	/// <summary>
	/// The current field is only non-null while the delegates run, so handlers can tell which
	/// button fired.
	/// </summary>
	void OnClick () { if (isEnabled) { current = this; EventDelegate.Execute(onClick); current = null; } }

	public bool isEnabled
	{
		get
		{
			// Both the component and an existing, enabled collider are required. The setter
			// toggles both together.
			if (!enabled) return false;
			Collider c = this.collider;
			return c && c.enabled;
		}
		set
		{
			Collider c = this.collider;
			if (c != null) c.enabled = value;
			enabled = value;
		}
	}
	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}

			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			// The first call runs Init lazily. An immediate update snaps to the final colour and
			// disables the 0.15 second tween.
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);

			if (tc != null && immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
}
