/*
 * Stores int, float, bool and string values in Unity's PlayerPrefs and reads them back by trying
 * each typed getter in turn with a sentinel default. Every write clears the saved flag. The next
 * Save, whether called directly or from the pause, quit, destroy or disable callbacks, then
 * flushes PlayerPrefs once.
 */
using UnityEngine;

public class StoragePlayerPrefs : MonoBehaviour, IStorage
{
    #region Members

    /// <summary>
    /// PlayerPrefs returns this value when a key holds no int. A stored int equal to it is
    /// therefore not recognized as an int on read.
    /// </summary>
    private const int DEFAULT_INT = -2147483647;
    /// <summary>
    /// Declared as an int; it is converted to float where it is passed to GetFloat and compared.
    /// </summary>
    private const int DEFAULT_FLOAT = -2147483647;
    private const string DEFAULT_STRING = "";

    /// <summary>
    /// Starts false, so the first Save always flushes. After that, Save flushes only if SetValue
    /// has run since the last flush.
    /// </summary>
    private bool mSaved = false;

    #endregion

    #region IStorage

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public object GetValue(string key)
    {
        // Types are tried in the order int, float, string. The first getter that returns something
        // other than its sentinel decides the type.
        int intValue = PlayerPrefs.GetInt(key, DEFAULT_INT);
        if (intValue != DEFAULT_INT)
        {
            return intValue;
        }
        float floatValue = PlayerPrefs.GetFloat(key, DEFAULT_FLOAT);
        if (floatValue != DEFAULT_FLOAT)
        {
            return floatValue;
        }
        string strValue = PlayerPrefs.GetString(key, DEFAULT_STRING);
        if (strValue != DEFAULT_STRING)
        {
            // Bools are written as strings by SetValue, so any string for which IsBoolean holds
            // comes back as a bool.
            if (strValue.IsBoolean())
            {
                return strValue.AsBoolean();
            }
            return strValue;
        }
        // Reached when the key is missing or holds an empty string.
        return null;
    }

    public void SetValue(string key, object value)
    {
        mSaved = false;

        if (value is int)
        {
            PlayerPrefs.SetInt(key, (int)value);
        }
        else if (value is float)
        {
            PlayerPrefs.SetFloat(key, (float)value);
        }
        else if (value is bool || value is string)
        {
            // Bools are stored as their ToString text. A value of any other type writes nothing,
            // but mSaved has still been cleared.
            PlayerPrefs.SetString(key, value.ToString());
        }
    }

    public bool Load()
    {
        // nothing to do
        return true;
    }

    public void Save()
    {
        if (!mSaved)
        {
            PlayerPrefs.Save();
            mSaved = true;
        }
    }

    #endregion

    #region MonoBehaviour

    void OnApplicationPause(bool pauseStatus)
    {
        Save();
    }

    void OnApplicationQuit()
    {
        Save();
    }

    void OnDestroy()
    {
        Save();
    }

    void OnDisable()
    {
        Save();
    }

    #endregion
}
