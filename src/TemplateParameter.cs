/*
 * A named value held by a template, typed from its tag's value attribute and optionally backed by
 * an IStorage found by name under the root. Assigning a different value stores it, raises
 * OnChange, and writes it to the storage under the object name; assigning an equal value does
 * nothing. At setup the literal value is applied first, then replaced by the stored value when the
 * storage has this key.
 */
using UnityEngine;

public class TemplateParameter : TemplateBase, IParameter
{
    #region Members

    private IStorage mStorage;

    private ParameterBase mParameter = new ParameterBase();

    #endregion

    #region IParameterEvent

    public event OnChangeEvent OnChange;

    #endregion

    #region TemplateBase

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // Types are tested in the order boolean, integer, float, string, so text that passes
        // several tests takes the first matching type. A missing attribute gives an empty string.
        UTXmlParser.Attribute attributeValue = Tag.FindAttribute("value");
        if (attributeValue != null)
        {
            if (attributeValue.Value.IsBoolean())
            {
                Value = attributeValue.Value.AsBoolean();
            }
            else if (attributeValue.Value.IsInteger())
            {
                Value = attributeValue.Value.AsInteger();
            }
            else if (attributeValue.Value.IsFloat())
            {
                Value = attributeValue.Value.AsFloat();
            }
            else
            {
                Value = string.IsNullOrEmpty(attributeValue.Value) ? string.Empty : attributeValue.Value;
            }
        }
        else
        {
            Value = string.Empty;
        }

        UTXmlParser.Attribute attributeStorage = Tag.FindAttribute("storage");
        if (attributeStorage != null)
        {
            // Found by object name, ignoring case, under the root. mStorage is still null during
            // the assignments above, so the literal value is not written to storage; only later
            // changes are.
            mStorage = TemplateRoot.Instance.FindTemplate<TemplateStorage>(attributeStorage.Value);
            if (mStorage.HasKey(name))
            {
                // This goes through SetValue. Unless the stored value equals the literal, it
                // raises OnChange and writes the same value back to the storage.
                Value = mStorage.GetValue(name);
            }
        }
    }

    #endregion

    #region IParameter

    /// <summary>
    /// The live object name, which is also the storage key.
    /// </summary>
    public string Name
    {
        get
        {
            return gameObject.name;
        }
    }

    public object Value
    {
        get
        {
            return mParameter.Value;
        }
        set
        {
            SetValue(value);
        }
    }

    public bool IsString
    {
        get
        {
            return mParameter.IsString;
        }
    }

    public bool IsInteger
    {
        get
        {
            return mParameter.IsInteger;
        }
    }

    public bool IsFloat
    {
        get
        {
            return mParameter.IsFloat;
        }
    }

    public bool IsBoolean
    {
        get
        {
            return mParameter.IsBoolean;
        }
    }

    public string ValueAsString
    {
        get
        {
            return mParameter.ValueAsString;
        }
    }

    public int ValueAsInteger
    {
        get
        {
            return mParameter.ValueAsInteger;
        }
    }

    public float ValueAsFloat
    {
        get
        {
            return mParameter.ValueAsFloat;
        }
    }

    public bool ValueAsBoolean
    {
        get
        {
            return mParameter.ValueAsBoolean;
        }
    }

    #endregion

    #region Object

    public override bool Equals(object obj)
    {
        return mParameter.Equals(obj);
    }

    public override int GetHashCode()
    {
        return mParameter.GetHashCode();
    }

    #endregion

    #region Private

    /// <summary>
    /// Compares with ParameterBase.Equals against the raw value. Only when they differ does it
    /// replace the value, notify listeners and update storage, in that order.
    /// </summary>
    private void SetValue(object value)
    {
        if (mParameter.Equals(value))
        {
            return;
        }
        mParameter.Value = value;

        SentOnChange();
        SaveValueToStorage();
    }

    private void SentOnChange()
    {
        if (OnChange != null)
        {
            OnChange(this);
        }
    }

    private void SaveValueToStorage()
    {
        if (mStorage != null)
        {
            mStorage.SetValue(name, Value);
        }
    }

    #endregion
}
