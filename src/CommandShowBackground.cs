/*
 * Shows a named background template found through TemplateRoot and keeps it in a static field
 * shared by all instances of this command. One parameter activates it and calls the template's
 * Show. Two parameters activate it and play the named animation without calling Show.
 */
using UnityEngine;
using System.Linq;

public class CommandShowBackground : CommandBase 
{
    //========================================================//

    private static TemplateBackground mCurrentBackground = null;

    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 1: ShowBackground(Parameters[0].ValueAsString); break;
            case 2: ShowBackground(Parameters[0].ValueAsString, Parameters[1].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandShowBackground '{0}' has incorrect parameters", name)); break;
        }
    }

    public void ShowBackground (string showBackgroundName)
    {
        // The lookup runs again only when nothing is cached or the cached background has another
        // name. If it fails, the null is logged and the search repeats next time.
        if (mCurrentBackground == null || mCurrentBackground.name != showBackgroundName)
        {
            mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(showBackgroundName);
        }
        if (mCurrentBackground != null)
        {        
            mCurrentBackground.gameObject.SetActive(true);
            mCurrentBackground.Show();
        }
        else
        {
            Debug.LogError(string.Format("CommandShowBackground '{0}' can't find background: {1}", name, showBackgroundName));
        }
    }

    public void ShowBackground (string showBackgroundName, string showBackgroundAnimation)
    {
        if (mCurrentBackground == null || mCurrentBackground.name != showBackgroundName)
        {
            mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(showBackgroundName);
        }
        if (mCurrentBackground != null)
        {        
            mCurrentBackground.gameObject.SetActive(true);
            mCurrentBackground.gameObject.PlayAnimation(showBackgroundAnimation);
        }
        else
        {
            Debug.LogError(string.Format("CommandShowBackground '{0}' can't find background: {1}", name, showBackgroundName));
        }
    }
    //========================================================//
}
