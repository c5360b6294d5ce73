/*
 * Stops music when given no parameters, using a TemplateMusic looked up without a name through
 * TemplateRoot. The result is cached per instance once found. If none exists the field stays null,
 * so each execution searches again and logs an error.
 */
using UnityEngine;
using System.Linq;

public class CommandStopMusic : CommandBase 
{
    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 0: StopMusic(); break;
            default: Debug.LogError(string.Format("CommandStopMusic '{0}' has incorrect parameters", name)); break;
        }
    }

    public void StopMusic ()
    {
        if (mTemplateMusic == null)
        {
            mTemplateMusic = TemplateRoot.Instance.FindTemplate<TemplateMusic>();
        }
        if (mTemplateMusic != null)
        {
            mTemplateMusic.Stop();
        }
        else
        {
            Debug.LogError(string.Format("CommandStopMusic '{0}' can't find any music.", name));
        }
    }

    //========================================================//

    private TemplateMusic mTemplateMusic;

    //========================================================//
}
