/*
 * Sends the "Apply" message to the menu through CommandMessage, ignoring any configured
 * parameters.
 */
using UnityEngine;

public class CommandApply : CommandMessage
{
    //========================================================//

    public override void Execute () 
    {
        Message("Apply");
    }

    //========================================================//
}
