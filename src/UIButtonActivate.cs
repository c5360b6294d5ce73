/*
 * When clicked, sets the target object's active state to state, which is true by default, and does
 * nothing if no target is assigned.
 */
using UnityEngine;

/// <summary>
/// Sample script showing how UIButton can activate the specified target object when clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		if (target != null)
		{
			NGUITools.SetActive(target, state);
		}
	}
}
