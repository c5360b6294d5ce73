/*
 * Extension methods that search a transform and all its descendants depth-first, testing the
 * transform itself before its children. They return the first GameObject or component whose name
 * matches, or null.
 */
using System;
using UnityEngine;

public static class UTTransform
{
    public static GameObject FindTraverse(this Transform t, string name)
    {
        // The name match ignores case here, unlike in Find<T>.
        if (t.name.Equals(name, StringComparison.OrdinalIgnoreCase)) 
        {
            return t.gameObject;
        }
        
        foreach (Transform child in t)
        {
            GameObject go = child.FindTraverse(name);
            if (go != null) 
            {
                return go;
            }
        }
        
        return null;
    }
    
    public static T Find<T>(this Transform t, string name) where T:UnityEngine.Component
    {
        // The name match is case-sensitive. A matching transform that lacks a T component does not
        // end the search, which carries on into its children.
        if (t.name.Equals(name))
        {
            T component = t.gameObject.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        
        foreach (Transform child in t)
        {
            T component = child.Find<T>(name);
            if (component != null)
            {
                return component;
            }
        }
        
        return null;
    }
}
