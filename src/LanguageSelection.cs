/*
 * Fills the sibling NGUI popup list with the names of the loaded localization assets and selects
 * the current language. Choosing an entry then writes that name back to Localization as the
 * current language.
 */
using UnityEngine;

/// <summary>
/// This should be put on the same object as UIPopupList, and populate the drop-down menu.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]

public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// Items are only replaced when languages exist, and null entries are skipped.
		if (Localization.instance != null && Localization.instance.languages != null && Localization.instance.languages.Length > 0)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];

				if (asset != null)
				{
					mList.items.Add(asset.name);
				}
			}

			mList.value = Localization.instance.currentLanguage;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange ()
	{
		if (Localization.instance != null)
		{
			// UIPopupList.current is the list that raised the change, and its value is one of the
			// asset names added above.
			Localization.instance.currentLanguage = UIPopupList.current.value;
		}
	}
}
