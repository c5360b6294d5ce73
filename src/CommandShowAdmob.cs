/*
 * Shows the TemplateAdmob through its static Show call and never reads the parameters.
 */
using UnityEngine;

public class CommandShowAdmob : CommandBase
{
    //========================================================//

	public override void Execute () 
    {
        TemplateAdmob.Show();
	}

    //========================================================//
}
