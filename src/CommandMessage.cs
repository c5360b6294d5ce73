/*
 * Sends a message named by its parameter to the TemplateMenu resolved from this GameObject's
 * TemplateBase, and is the base of the fixed Apply and Cancel commands. The menu is resolved once
 * per instance. DontRequireReceiver makes a menu without a matching method ignore the message.
 */
using UnityEngine;
using System.Linq;

public class CommandMessage : CommandBase
{
    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 1: Message(Parameters[0].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandMessage '{0}' has incorrect parameters", name)); break;
        }
    }

    public void Message (string message)
    {
        if (mCurrentMenu == null)
        {
            mCurrentMenu = gameObject.GetComponent<TemplateBase>().ResolveTemplate<TemplateMenu>();
        }
        mCurrentMenu.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
    }

    //========================================================//

    private TemplateMenu mCurrentMenu;
}
