/*
 * Switches the visible menu and records it in a static CurrentMenu that CommandHideMenu reads and
 * clears. Every variant first takes the previously recorded menu out of view. It then looks up the
 * new menu by name, activates it and calls ShownAfter, passing the show animation's clip length
 * when an animation is given. With three parameters, the old menu plays its hide animation and is
 * disabled after that clip instead of being deactivated at once.
 */
using UnityEngine;
using System.Linq;

public class CommandShowMenu : CommandBase 
{
    //========================================================//

    private static TemplateMenu mCurrentMenu = null;

    //========================================================//

    public static TemplateMenu CurrentMenu 
    { 
        get { return mCurrentMenu; } 
        set { mCurrentMenu = value; } 
    }

    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 1: ShowMenu(Parameters[0].ValueAsString); break;
            case 2: ShowMenu(Parameters[0].ValueAsString, Parameters[1].ValueAsString); break;
            case 3: ShowMenu(Parameters[0].ValueAsString, Parameters[1].ValueAsString, Parameters[2].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandShowMenu '{0}' has incorrect parameters", name)); break;
        }
    }

    public void ShowMenu (string showMenuName)
    {
        if (mCurrentMenu != null)
        {
            mCurrentMenu.gameObject.SetActive(false);
        }
        // The field is overwritten before the null check, so a failed lookup leaves no current
        // menu even though the old one was already hidden.
        mCurrentMenu = TemplateRoot.Instance.FindTemplate<TemplateMenu>(showMenuName);
        if (mCurrentMenu != null)
        {        
            mCurrentMenu.gameObject.SetActive(true);
            mCurrentMenu.ShownAfter();
        }
        else
        {
            Debug.LogError(string.Format("CommandShowMenu '{0}' can't find menu: {1}", name, showMenuName));
        }
    }

    public void ShowMenu (string showMenuName, string showMenuAnimation)
    {
        if (mCurrentMenu != null)
        {
            mCurrentMenu.gameObject.SetActive(false);
        }
        
        mCurrentMenu = TemplateRoot.Instance.FindTemplate<TemplateMenu>(showMenuName);
        if (mCurrentMenu != null)
        {        
            mCurrentMenu.gameObject.SetActive(true);
            mCurrentMenu.ShownAfter(mCurrentMenu.gameObject.PlayAnimation(showMenuAnimation).length);
        }
        else
        {
            Debug.LogError(string.Format("CommandShowMenu '{0}' can't find menu: {1}", name, showMenuName));
        }
    }

    public void ShowMenu (string showMenuName, string showMenuAnimation, string hideMenuAnimation)
    {
        if (mCurrentMenu != null)
        {
            // The old menu is activated so its hide animation can play, and DisableAfter turns it
            // off once the clip length has elapsed. The new menu's show animation is started right
            // after within the same call.
            mCurrentMenu.gameObject.SetActive(true);
            mCurrentMenu.DisableAfter(mCurrentMenu.gameObject.PlayAnimation(hideMenuAnimation).length);
        }

        mCurrentMenu = TemplateRoot.Instance.FindTemplate<TemplateMenu>(showMenuName);
        if (mCurrentMenu != null)
        {        
            mCurrentMenu.gameObject.SetActive(true);
            mCurrentMenu.ShownAfter(mCurrentMenu.gameObject.PlayAnimation(showMenuAnimation).length);
        }
        else
        {
            Debug.LogError(string.Format("CommandShowMenu '{0}' can't find menu: {1}", name, showMenuName));
        }
    }

    //========================================================//
}
