/*
 * Implements IStorage with no backing store: HasKey and Load return false, GetValue returns null,
 * and SetValue and Save do nothing.
 */
using UnityEngine;

public class StoragePlayerPrefsEncripted : MonoBehaviour, IStorage
{
    #region IStorage

    public bool HasKey(string key)
    {
        return false;
    }

    public object GetValue(string key)
    {
        return null;
    }

    public void SetValue(string key, object value)
    {
    }

    public bool Load()
    {
        return false;
    }

    public void Save()
    {
    }

    #endregion
}
