/// <summary>
/// A named value readable as string, integer, float or boolean, with type checks and a change
/// event.
/// </summary>
public delegate void OnChangeEvent(IParameter parameter);

public delegate void OnNotifyEvent(IParameter parameter);

public interface IParameter
{
    string Name { get; }

    object Value { get; set; }

    bool IsString { get; }

    bool IsInteger { get; }

    bool IsFloat { get; }

    bool IsBoolean { get; }

    string ValueAsString { get; }

    int ValueAsInteger { get; }

    float ValueAsFloat { get; }

    bool ValueAsBoolean { get; }

    event OnChangeEvent OnChange;
}
