/*
 * Base component for the command classes: Execute does nothing unless overridden, Parent holds the
 * owning template, and Parameters holds the arguments appended after creation.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandBase : MonoBehaviour, ICommand
{
    //========================================================//

    public virtual void Execute ()
    {
    }

    public TemplateBase Parent { get; set; }

    public List<IParameter> Parameters { get { return mParameters; } }

    //========================================================//

    private List<IParameter> mParameters = new List<IParameter>();

    //========================================================//
}
