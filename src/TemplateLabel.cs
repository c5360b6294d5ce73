/*
 * Shows a value as the text of the UILabel on its object and is itself an IParameter, so it can be
 * bound to a TemplateParameter. During setup it copies its object name, applies an optional
 * literal text, and binds to an optional parameter through BindingAuto. Each assignment to Value
 * updates the label text and raises OnChange.
 */
using UnityEngine;
using System;

public class TemplateLabel : TemplateBase, IParameter
{
    #region Members

    private UILabel mLabel;
    
    private IBinding mBinding;

    private ParameterBase mParameter = new ParameterBase();

    #endregion

    #region IParameterEvent

    public event OnChangeEvent OnChange;

    #endregion

    #region TemplateBase

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // Value writes to mLabel, so Value can only be set after this point.
        mLabel = GetComponent<UILabel>();
        // The name is copied once here; renaming the object later does not change Name.
        mParameter.Name = name;

        UTXmlParser.Attribute attributeText = tag.FindAttribute("text");
        UTXmlParser.Attribute attributeParameter = tag.FindAttribute("parameter");

        if (attributeText != null)
        {
            // The literal text is applied before the binding is created.
            Value = attributeText.Value;
        }
        if (attributeParameter != null)
        {
            // Resolved outward from this label through each ancestor's direct children. A null
            // result is passed to BindingAuto as is.
            TemplateParameter parameter = ResolveTemplate<TemplateParameter>(attributeParameter.Value);
            mBinding = new BindingAuto(parameter, this);
            mBinding.ApplyPrimary();
        }
    }

    #endregion

    #region IParameter

    public string Name
    {
        get
        {
            return mParameter.Name;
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
            mParameter.Value = value;
            // The label shows the ToString form of the stored value.
            mLabel.text = mParameter.Value.ToString();
            // Unlike TemplateParameter, every assignment raises OnChange, even when the value does
            // not change.
            SentOnChange();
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

    /// <summary>
    /// Equality and hashing are both delegated to the wrapped ParameterBase.
    /// </summary>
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

    private void SentOnChange()
    {
        if (OnChange != null)
        {
            OnChange(this);
        }
    }

    #endregion
}
