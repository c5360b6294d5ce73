/*
 * Shows a named panel template found through TemplateRoot and keeps it in a static field shared by
 * instances of this command. One parameter only activates the panel. Two parameters also play the
 * named animation on it.
 */
using UnityEngine;
using System.Linq;

public class CommandShowPanel : CommandBase 
{
    //========================================================//

    private static TemplatePanel mCurrentPanel = null;

    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 1: ShowPanel(Parameters[0].ValueAsString); break;
            case 2: ShowPanel(Parameters[0].ValueAsString, Parameters[1].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandShowPanel '{0}' has incorrect parameters", name)); break;
        }
    }

    public void ShowPanel (string showPanelName)
    {
        // The cached panel is reused when its name matches. Otherwise, or when nothing is cached,
        // it is looked up again, and a null result is logged and retried on the next call.
        if (mCurrentPanel == null || mCurrentPanel.name != showPanelName)
        {
            mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplatePanel>(showPanelName);
        }
        if (mCurrentPanel != null)
        {        
            mCurrentPanel.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError(string.Format("CommandShowPanel '{0}' can't find panel: {1}", name, showPanelName));
        }
    }

    public void ShowPanel (string showPanelName, string showPanelAnimation)
    {
        if (mCurrentPanel == null || mCurrentPanel.name != showPanelName)
        {
            mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplatePanel>(showPanelName);
        }
        if (mCurrentPanel != null)
        {        
            mCurrentPanel.gameObject.SetActive(true);
            mCurrentPanel.gameObject.PlayAnimation(showPanelAnimation);
        }
        else
        {
            Debug.LogError(string.Format("CommandShowPanel '{0}' can't find panel: {1}", name, showPanelName));
        }
    }

    //========================================================//

}
