/*
 * Forwards a notification to a TemplateNotifier found by name through TemplateRoot, either without
 * a payload or with the second parameter as an IParameter. The notifier is looked up once per
 * command instance and kept in mCurrentNotifier for later executions.
 */
using UnityEngine;
using System.Linq;

public class CommandNotify : CommandBase 
{
    //========================================================//

    public override void Execute ()
    {
        switch (Parameters.Count())
        {
            case 1: Notify(Parameters[0].ValueAsString); break;
            // The second parameter is passed as the IParameter object itself, so a '$' argument
            // delivers the resolved TemplateParameter.
            case 2: Notify(Parameters[0].ValueAsString, Parameters[1]); break;
            default: Debug.LogError(string.Format("CommandNotify '{0}' has incorrect parameters", name)); break;
        }
    }

    public void Notify (string notifierName)
    {
        if (mCurrentNotifier == null)
        {
            mCurrentNotifier = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(notifierName);
        }
        mCurrentNotifier.Notify();
    }

    public void Notify (string notifierName, IParameter paramter)
    {
        if (mCurrentNotifier == null)
        {
            mCurrentNotifier = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(notifierName);
        }
        mCurrentNotifier.Notify(paramter);
    }

    //========================================================//

    private TemplateNotifier mCurrentNotifier;

    //========================================================//
}
