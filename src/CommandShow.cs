/*
 * Defines a command component whose Start and Execute bodies are empty, so running it changes
 * nothing.
 */
using UnityEngine;

public class CommandShow : CommandBase 
{
    //========================================================//

    private void Start()
    {
    }

    public override void Execute ()
    { 
    }

    //========================================================//
}
