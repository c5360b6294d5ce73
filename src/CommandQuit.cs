/*
 * Quits the application through Invoke, either with no delay or after the number of seconds given
 * by its parameter. ValueAsFloat returns 0 for any value not stored as a float, and that gives no
 * delay. More than one parameter is logged as an error.
 */
using UnityEngine;
using System.Linq;

public class CommandQuit : CommandBase 
{
    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 0: Quit(); break;
            case 1: Quit(Parameters[0].ValueAsFloat); break;
            default: Debug.LogError(string.Format("CommandQuit '{0}' has incorrect parameters", name)); break;
        }
    }

    public void Quit ()
    {
        Invoke("InvokeQuit", 0);
    }

    public void Quit (float afterSeconds)
    {
        Invoke("InvokeQuit", afterSeconds);
    }

    private void InvokeQuit ()
    {
        Application.Quit();
    }

    //========================================================//
}
