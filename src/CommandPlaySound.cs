/*
 * Plays a TemplateSound found by the name in its single parameter. The lookup result is cached per
 * instance once found. A failed lookup leaves the field null, so the next execution searches again
 * and logs again. Any other parameter count is logged as an error.
 */
using UnityEngine;
using System.Linq;

public class CommandPlaySound : CommandBase 
{
    //========================================================//

    private TemplateSound mTemplateSound;

    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 1: PlaySound(Parameters[0].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandPlaySound '{0}' has incorrect parameters", name)); break;
        }
    }

    public void PlaySound (string playSoundName)
    {
        if (mTemplateSound == null)
        {
            mTemplateSound = TemplateRoot.Instance.FindTemplate<TemplateSound>(playSoundName);
        }
        if (mTemplateSound != null)
        {
            mTemplateSound.Play();
        }
        else
        {
            Debug.LogError(string.Format("CommandPlaySound '{0}' can't find sound: {1}", name, playSoundName));
        }
    }

    //========================================================//
}
