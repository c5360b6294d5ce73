/*
 * Edits settings through local TemplateParameter children, with apply or cancel semantics. At
 * start, each local child is linked by BindingAuto to the same-named parameter resolved from the
 * parent outward, and by BindingManual to a private cache parameter. Disabling after Apply calls
 * ApplySecondary on the general bindings, then ApplyPrimary on the cache bindings. Disabling after
 * Cancel calls ApplySecondary on the cache bindings. Each enable resets the choice and calls
 * ApplyPrimary on the cache bindings.
 */
using System.Collections.Generic;
using System.Linq;

public class TemplateOptions : TemplateMenu
{
    #region Members

    private List<IParameter> mGeneralParameters = new List<IParameter>();

    private List<IParameter> mLocalParameters = new List<IParameter>();

    private List<IParameter> mCacheParameters = new List<IParameter>();

    private List<IBinding> mGeneralBindings = new List<IBinding>();

    private List<IBinding> mChacheBindings = new List<IBinding>();

    /// <summary>
    /// UNKNOWN is the state after each enable; a disable in that state changes nothing.
    /// </summary>
    private enum State
    {
        UNKNOWN,
        APPLY,
        CANCEL
    }

    private State mCurrentState = State.UNKNOWN;

    #endregion

    #region TemplateBase

    public override void OnStart()
    {
        // Only direct TemplateParameter children are collected.
        mLocalParameters.AddRange(GetChildrenTemplate<TemplateParameter>().Cast<IParameter>());

        foreach (IParameter localParameter in mLocalParameters)
        {
            string name = localParameter.Name;
            // The search starts at Parent and checks only the direct children of each ancestor, so
            // the local child itself is never matched. A null result is added as is.
            TemplateParameter generalParameter = Parent.ResolveTemplate<TemplateParameter>(name);

            mGeneralParameters.Add(generalParameter);

            BindingAuto bindingGeneral = new BindingAuto(generalParameter, localParameter);
            
            mGeneralBindings.Add(bindingGeneral);
            bindingGeneral.ApplyPrimary();
        }

        // Cache bindings are created only after every general binding has had ApplyPrimary called.
        foreach (IParameter localParameter in mLocalParameters)
        {
            ParameterBase cacheParameter = new ParameterBase() { Name = localParameter.Name };

            mCacheParameters.Add(cacheParameter);

            BindingManual bindingCache = new BindingManual(localParameter, cacheParameter);

            mChacheBindings.Add(bindingCache);
            bindingCache.ApplyPrimary();
        }
    }

    #endregion

    #region API

    public void Apply()
    {
        mCurrentState = State.APPLY;
    }

    public void Cancel()
    {
        mCurrentState = State.CANCEL;
    }

    #endregion
    
    #region MonoBehaviour

    /// <summary>
    /// An enable that happens before OnStart finds the binding lists still empty.
    /// </summary>
    void OnEnable()
    {
        mCurrentState = State.UNKNOWN;

        mChacheBindings.ForEach(b => b.ApplyPrimary());
    }

    void OnDisable()
    {
        if(mCurrentState == State.APPLY)
        {
            mGeneralBindings.ForEach(b => b.ApplySecondary());
            mChacheBindings.ForEach(b => b.ApplyPrimary());
        }
        else if (mCurrentState == State.CANCEL)
        {
            mChacheBindings.ForEach(b => b.ApplySecondary());
        }
    }

    #endregion
}
