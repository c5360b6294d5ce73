/*
 * Implements IBinding as a two-way link. The constructor subscribes to both parameters' OnChange,
 * so a change on either side is copied to the other. ApplyPrimary and ApplySecondary force a copy
 * in one direction. Each handler writes only when the two values differ by reference, so the copy
 * it sends back compares equal and the echo ends there.
 */
using UnityEngine;

public class BindingAuto : IBinding 
{
    //========================================================//

    public BindingAuto (IParameter primary, IParameter secondary)
    {
        mPrimary = primary;
        mPrimary.OnChange += OnPrimaryChanged;

        mSecondary = secondary;
        mSecondary.OnChange += OnSecondaryChanged;
    }

    public IParameter Primary   { get { return mPrimary; } }
    public IParameter Secondary { get { return mSecondary; } }

    public void ApplyPrimary()
    {
        Secondary.Value = Primary.Value;
    }

    public void ApplySecondary()
    {
        Primary.Value = Secondary.Value;
    }

    private void OnPrimaryChanged (IParameter parameter)
    {
        if (mSecondary.Value != parameter.Value)
        {
            mSecondary.Value = parameter.Value;
        }
    }

    private void OnSecondaryChanged (IParameter parameter)
    {
        if (mPrimary.Value != parameter.Value)
        {
            mPrimary.Value = parameter.Value;
        }
    }

    //========================================================//

    IParameter mPrimary;
    IParameter mSecondary;

    //========================================================//
}
