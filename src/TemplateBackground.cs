/*
 * Shows or hides the UIPanel on this object by setting its alpha to 1 or 0. OnSetup must run
 * first, since it fetches the panel.
 */
using UnityEngine;

public class TemplateBackground : TemplateBase
{
	#region Members

    private UIPanel mPanel;

	#endregion

	#region API

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        mPanel = gameObject.GetComponent<UIPanel>();
    }

    public void Show()
    {
        mPanel.alpha = 1.0f;
    }

    public void Hide()
    {
        mPanel.alpha = 0.0f;
    }

	#endregion
}
