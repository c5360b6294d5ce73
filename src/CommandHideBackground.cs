/*
 * Hides a named background template found through TemplateRoot and keeps it in a static field
 * shared by all instances of this command. With one parameter it activates the object and calls
 * the template's Hide. With a second parameter it plays that animation and disables the object
 * once the clip's length has passed.
 */
using UnityEngine;
using System.Linq;

public class CommandHideBackground : CommandBase 
{
    //========================================================//

    private static TemplateBackground mCurrentBackground = null;

    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 1: HideBackground(Parameters[0].ValueAsString); break;
            case 2: HideBackground(Parameters[0].ValueAsString, Parameters[1].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandHideBackground '{0}' has incorrect parameters", name)); break;
        }
    }

    public void HideBackground (string hideBackgroundName)
    {
        // The cache is refreshed only when it is empty or holds another name. A failed lookup
        // leaves null, so the next call searches again.
        if (mCurrentBackground == null || mCurrentBackground.name != hideBackgroundName)
        {
            mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(hideBackgroundName);
        }
        if (mCurrentBackground != null)
        {        
            mCurrentBackground.gameObject.SetActive(true);
            mCurrentBackground.Hide();
        }
        else
        {
            Debug.LogError(string.Format("CommandHideBackground '{0}' can't find background: {1}", name, hideBackgroundName));
        }
    }

    public void HideBackground (string hideBackgroundName, string hideBackgroundAnimation)
    {
        if (mCurrentBackground == null || mCurrentBackground.name != hideBackgroundName)
        {
            mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(hideBackgroundName);
        }
        if (mCurrentBackground != null)
        {        
            mCurrentBackground.gameObject.SetActive(true);
            mCurrentBackground.DisableAfter(mCurrentBackground.gameObject.PlayAnimation(hideBackgroundAnimation).length);
        }
        else
        {
            Debug.LogError(string.Format("CommandHideBackground '{0}' can't find background: {1}", name, hideBackgroundName));
        }
    }
    //========================================================//
}
