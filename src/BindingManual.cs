/*
 * Implements IBinding without subscribing to any events, so the two parameters stay independent
 * until a caller invokes ApplyPrimary, which copies Primary into Secondary, or ApplySecondary,
 * which copies the other way.
 */
using UnityEngine;

public class BindingManual : IBinding 
{
    //========================================================//

    public BindingManual (IParameter primary, IParameter secondary)
    {
        mPrimary = primary;
        mSecondary = secondary;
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

    //========================================================//

    IParameter mPrimary;
    IParameter mSecondary;

    //========================================================//
}
