/*
 * Turns the command attribute of its tag into commands during setup. It runs all of them each time
 * the button is pressed down while the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TemplateButton : TemplateBase
{
	#region Members

    private List<TemplateParameter> mParameters;

    private List<CommandBase> mCommands = new List<CommandBase>();

	#endregion

	#region Unity API

    void Start()
    {
    }

	#endregion

	#region Template Button

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        UTXmlParser.Attribute command = tag.FindAttribute("command");
        if (command != null)
        {
            mCommands.AddRange(Command.CreateCommands(this, command.Value));
        }

        UTXmlParser.Attribute info = tag.FindAttribute("info");
        if (info != null)
        {
        }
    }

	#endregion

    #region UI Event

    void OnPress(bool isPressed)
    {
        // OnPress arrives with true on press and false on release. Only the press runs commands,
        // and a button without commands does nothing.
        if (enabled && isPressed && mCommands.Any())
        {
            Command.Execute(mCommands);
        }
    }

    #endregion
}
