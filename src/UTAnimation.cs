/*
 * Plays the named clip of the object's Animation and returns its state, whose length tells how
 * long the clip runs.
 */
using UnityEngine;

public static class UTAnimation
{
    public static AnimationState PlayAnimation(this GameObject go, string name)
    {
        go.animation.Play(name);
        return go.animation[name];
    }
}
