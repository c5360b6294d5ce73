/*
 * Plays a TemplateMusic found by the name in its single parameter. The lookup result is cached per
 * instance once found. A failed lookup leaves the field null, so the next execution searches again
 * and logs again. Any other parameter count is logged as an error.
 */
using UnityEngine;
using System.Linq;

public class CommandPlayMusic : CommandBase 
{
    //========================================================//

    public override void Execute ()
    { 
        switch (Parameters.Count())
        {
            case 1: PlayMusic(Parameters[0].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandPlayMusic '{0}' has incorrect parameters", name)); break;
        }
    }

    public void PlayMusic (string playMusicName)
    {
        if (mTemplateMusic == null)
        {
            mTemplateMusic = TemplateRoot.Instance.FindTemplate<TemplateMusic>(playMusicName);
        }
        if (mTemplateMusic != null)
        {
            mTemplateMusic.Play();
        }
        else
        {
            Debug.LogError(string.Format("CommandPlayMusic '{0}' can't find music: {1}", name, playMusicName));
        }
    }

    //========================================================//

    private TemplateMusic mTemplateMusic;

    //========================================================//
}
