/*
 * Loads the scene named by its single parameter additively, so the current scene's objects stay
 * loaded alongside the new one. Any other parameter count is logged as an error.
 */
using UnityEngine;
using System.Linq;

public class CommandLoad : CommandBase 
{
    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 1: Load(Parameters[0].ValueAsString); break;
            default: Debug.LogError(string.Format("CommandLoad '{0}' has incorrect parameters", name)); break;
        }
    }

    public void Load (string levelToLoad)
    {
        Application.LoadLevelAdditive(levelToLoad);
    }

    //========================================================//
}
