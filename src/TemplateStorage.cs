/*
 * Forwards every IStorage call to another IStorage on the same object, adding a StoragePlayerPrefs
 * when there is none, and loads it in OnBuild. Calls made before OnBuild find no store.
 */
using UnityEngine;
using System;

public class TemplateStorage : TemplateBase, IStorage
{
    #region Members

    private IStorage mStorage;

    #endregion

    #region TemplateBase

    public override void OnBuild()
    {
        mStorage = GetComponent(typeof(IStorage)) as IStorage;
        // GetComponent can return this component, since it also implements IStorage. Forwarding to
        // itself would recurse on every call.
        if (mStorage == null || mStorage == (IStorage)this)
        {
            Debug.Log(String.Format("TemplateStorage: storage is not found on node '{0}' - default created.", name));
            mStorage = gameObject.AddComponent<StoragePlayerPrefs>();
        }
        mStorage.Load();
    }

    #endregion

    #region IStorage

    public bool HasKey(string key)
    {
        return mStorage.HasKey(key);
    }

    public object GetValue(string key)
    {
        return mStorage.GetValue(key);
    }

    public void SetValue(string key, object value)
    {
        mStorage.SetValue(key, value);
    }

    public bool Load()
    {
        return mStorage.Load();
    }

    public void Save()
    {
        mStorage.Save();
    }

    #endregion
}
