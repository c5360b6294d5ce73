/*
 * Holds an untyped value with a name and raises OnChange on every assignment to Value. The Is*
 * properties test the stored runtime type. The ValueAs* properties return the value, or a default
 * of empty string, 0, 0f or false when the type differs, with no conversion. Equals compares by
 * runtime type against another IParameter or a raw bool, int, float or string.
 */
using UnityEngine;

public class ParameterBase : IParameter 
{
    //========================================================//

    public ParameterBase ()
    {
        Name = string.Empty;
    }

    //========================================================//

    public string Name { get; set; }

    public object Value 
    { 
        get { return mValue; }
        set 
        {
            mValue = value;
            // OnChange fires even when the new value equals the old one. Binding's handlers do
            // their own comparison before writing back.
            SentOnChange();
        }
    }

    public bool IsString
    {
        get { return mValue is string; }
    }

    public bool IsInteger
    {
        get { return mValue is int; }
    }

    public bool IsFloat
    {
        get { return mValue is float; }
    }

    public bool IsBoolean
    {
        get { return mValue is bool; }
    }

    public string ValueAsString
    {
        get { return mValue is string ? (string)mValue : string.Empty; }
    }

    public int ValueAsInteger
    {
        // Example: a value stored as the string "5" gives ValueAsInteger 0, because no parsing
        // takes place.
        get { return mValue is int ? (int)mValue : 0; }
    }

    public float ValueAsFloat
    {
        get { return mValue is float ? (float)mValue : 0f; }
    }

    public bool ValueAsBoolean
    {
        get { return mValue is bool ? (bool)mValue : false; }
    }

    //========================================================//

    public override bool Equals (object obj)
    {
        // Two nulls count as equal. A null Value against a non-null obj falls through every type
        // check and returns false.
        if (Value == null && obj == null)
        {
            return true;
        }
        if (obj == null)
        {
            return false;
        }

        // This operation is absolutely useless, its just need to fix 'unused variable compiler warning'.
        {
            Vector3 vec = new Vector3();
            vec.Equals(obj);
        }

        IParameter typedParameter = obj as IParameter;
        if (typedParameter != null)
        {
            // Only matching runtime types can be equal, so an int 1 against a float 1f matches no
            // branch and returns false.
            if (IsBoolean && typedParameter.IsBoolean)
            {
                return ValueAsBoolean == typedParameter.ValueAsBoolean;
            }
            if (IsInteger && typedParameter.IsInteger)
            {
                return ValueAsInteger == typedParameter.ValueAsInteger;
            }
            if (IsFloat && typedParameter.IsFloat)
            {
                return ValueAsFloat == typedParameter.ValueAsFloat;
            }
            if (IsString && typedParameter.IsString)
            {
                // Strings are compared with the invariant culture, not ordinally.
                return ValueAsString.Equals(typedParameter.ValueAsString, System.StringComparison.InvariantCulture);
            }
        }
        else
        {
            if (IsBoolean && obj is bool)
            {
                return ValueAsBoolean == (bool)obj;
            }
            if (IsInteger && obj is int)
            {
                return ValueAsInteger == (int)obj;
            }
            if (IsFloat && obj is float)
            {
                return ValueAsFloat == (float)obj;
            }
            if (IsString && obj is string)
            {
                return ValueAsString.Equals((string)obj, System.StringComparison.InvariantCulture);
            }
        }

        return false;
    }

    public override int GetHashCode ()
    {
        if (Value == null)
        {
            return 0;
        }
        // The hash is that of the stored value, so a parameter holding int 5 hashes as
        // 5.GetHashCode() does.
        return Value.GetHashCode();
    }

    public event OnChangeEvent OnChange;

    private void SentOnChange ()
    {
        if (OnChange != null)
        {
            OnChange(this);
        }
    }

    //========================================================//

    private object mValue;

    //========================================================//
}
