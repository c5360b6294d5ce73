/*
 * Loads an asset of the given type from the Resources folders.
 */
using UnityEngine;

public static class UTLoader
{
    public static T Load<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
