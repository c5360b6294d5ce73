/*
 * Builds commands from its tag's command attribute during setup and runs them all whenever Execute
 * is called.
 */
using System;
using System.Collections.Generic;

public class TemplateCommand : TemplateBase
{
    #region Members

    private List<CommandBase> mCommands = new List<CommandBase>();

    #endregion

    #region TemplateBase

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // Reads the Tag property rather than the tag argument. SetupChildren passes Tag, so the
        // two are the same there.
        UTXmlParser.Attribute command = Tag.FindAttribute("command");
        if (command != null)
        {
            mCommands.AddRange(Command.CreateCommands(this, command.Value));
        }
    }

    #endregion

    #region API

    public void Execute()
    {
        Command.Execute(mCommands);
    }

    #endregion
}
