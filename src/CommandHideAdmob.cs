/*
 * Hides the TemplateAdmob through its static Hide call and never reads the parameters.
 */
using UnityEngine;

public class CommandHideAdmob : CommandBase 
{
    //========================================================//

    public override void Execute () 
    {
        TemplateAdmob.Hide();
    }

    //========================================================//
}
