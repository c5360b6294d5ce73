/*
 * Hides a named panel template found through TemplateRoot and keeps the last one found in a static
 * cache shared across instances. One parameter deactivates the panel at once. Two parameters play
 * the named animation on an active panel and disable it after the clip length.
 */
using UnityEngine;
using System.Linq;

public class CommandHidePanel : CommandBase 
{
    //========================================================//

    private static TemplatePanel mCurrentPanel = null;

    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 1: HidePanel(Parameters[0].ValueAsString); break;
            case 2: HidePanel(Parameters[0].ValueAsString, Parameters[1].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandHidePanel '{0}' has incorrect parameters", name)); break;
        }
    }

    public void HidePanel (string hidePanelName)
    {
        // A new lookup happens only when the cache is empty or names another panel. A null result
        // is logged below and retried on the next call.
        if (mCurrentPanel == null || mCurrentPanel.name != hidePanelName)
        {
            mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplatePanel>(hidePanelName);
        }
        if (mCurrentPanel != null)
        {        
            mCurrentPanel.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError(string.Format("CommandHidePanel '{0}' can't find panel: {1}", name, hidePanelName));
        }
    }

    public void HidePanel (string hidePanelName, string hidePanelAnimation)
    {
        if (mCurrentPanel == null || mCurrentPanel.name != hidePanelName)
        {
            mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplatePanel>(hidePanelName);
        }
        if (mCurrentPanel != null)
        {        
            // The panel is activated first so the hide animation can play even if the panel was
            // already inactive.
            mCurrentPanel.gameObject.SetActive(true);
            mCurrentPanel.DisableAfter(mCurrentPanel.gameObject.PlayAnimation(hidePanelAnimation).length);
        }
        else
        {
            Debug.LogError(string.Format("CommandHidePanel '{0}' can't find panel: {1}", name, hidePanelName));
        }
    }

    //========================================================//
}
