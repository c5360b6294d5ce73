using UnityEngine;


public class TemplateExample : MonoBehaviour 
{
    //========================================================//

    private TemplateNotifier   mTemplateNotifier;
    private TemplateCommand    mTemplateCommand;
    private TemplateParameter  mTemplateParameter;

    //========================================================//

    private void Start ()
    {
        // Signals //
        {
            // Receiving signals
            {
                mTemplateNotifier = TemplateRoot.Instance.FindTemplate<TemplateNotifier>("Gameplay.Start");
                mTemplateNotifier.OnNotify += CalledWhenNotificationReceived;
            }
        }

        // Commands //
        {
            // You will use this most from all (i think so).

            // Simple command
            {
                mTemplateCommand = TemplateRoot.Instance.FindTemplate<TemplateCommand>("Command.Menu.Scores.Win.Show");

                mTemplateCommand.Execute();
            }
        }

        // Parameters //
        { 
            // You will use parameters for Primary/Secondary bindings and in Commands as arguments.

            // Simple parameters
            {
                mTemplateParameter = TemplateRoot.Instance.FindTemplate<TemplateParameter>("Parameter.System.Volume.Sound");
                
                // Value will be form TemplateParameter on Primary (Source of truth) variable changed
                float i = mTemplateParameter.ValueAsFloat;

                // And send (set Secondary) value to TemplateParameter/TemplateBinding by creating events OnChange
                mTemplateParameter.Value = 0.1f.ToString();

                // Can receive events OnChange of TemplateParameter/TemplateBinding
                mTemplateParameter.OnChange += CalledWhenParameterChanged;
            }
        }
    }

    private void CalledWhenNotificationReceived (IParameter parameter)
    {
    }

    private void CalledWhenParameterChanged (IParameter parameter)
    {
    }

    private void OnDestroy () 
    {
        if (mTemplateNotifier != null)
        {
            mTemplateNotifier.OnNotify -= CalledWhenNotificationReceived;
        }
        if (mTemplateParameter != null)
        {
            mTemplateParameter.OnChange -= CalledWhenParameterChanged;
        }
    }

    //========================================================//
}
