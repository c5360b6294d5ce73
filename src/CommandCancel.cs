/*
 * Sends the "Cancel" message to the menu through CommandMessage, ignoring any configured
 * parameters.
 */
using UnityEngine;

public class CommandCancel : CommandMessage 
{
    //========================================================//

    public override void Execute () 
    {
        Message("Cancel");
    }

    //========================================================//
}
