/*
 * Hides the menu that CommandShowMenu records as current. Without parameters it deactivates the
 * menu at once and clears CommandShowMenu.CurrentMenu. With one animation name it plays that clip
 * and disables the menu after the clip length.
 */
using UnityEngine;
using System.Linq;

public class CommandHideMenu : CommandBase 
{
    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 0: HideMenu(); break;
            case 1: HideMenu(Parameters[0].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandHideMenu: has incorrect parameters.")); break;
        }
    }

    public void HideMenu ()
    {
        if (CommandShowMenu.CurrentMenu != null)
        {
            CommandShowMenu.CurrentMenu.gameObject.SetActive(false);
            CommandShowMenu.CurrentMenu = null;
        }
        else
        {
            Debug.LogError(string.Format("CommandHideMenu: current menu is not available."));
        }
    }

    public void HideMenu (string hideAnimationName)
    {
        if (CommandShowMenu.CurrentMenu != null)
        {
            // Unlike the immediate path, this one does not clear CurrentMenu, so a later show or
            // hide still sees this menu.
            CommandShowMenu.CurrentMenu.DisableAfter(CommandShowMenu.CurrentMenu.gameObject.PlayAnimation(hideAnimationName).length);
        }
        else
        {
            Debug.LogError(string.Format("CommandHideMenu: current menu is not available."));
        }
    }

    //========================================================//
}
