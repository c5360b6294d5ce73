/*
 * Raises OnNotify to its subscribers on request. It passes either the given parameter or one
 * shared parameter whose name and value are empty strings.
 */
using UnityEngine;

public class TemplateNotifier : TemplateBase
{
    #region INotifierEvent

    public event OnNotifyEvent OnNotify;

    readonly ParameterBase DEFAULT_PARAMETER = new ParameterBase() { Name = string.Empty, Value = string.Empty };

    #endregion
    
    #region API

    public void Notify()
    {
        if (OnNotify != null)
        {
            OnNotify(DEFAULT_PARAMETER);
        }
    }

    public void Notify(IParameter parameter)
    {
        if (OnNotify != null)
        {
            OnNotify(parameter);
        }
    }

    #endregion
}
