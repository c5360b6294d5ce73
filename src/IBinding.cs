/// <summary>
/// Pairs two parameters, with an apply action for each side.
/// </summary>
public interface IBinding
{
    IParameter Primary { get; }

    IParameter Secondary { get; }

    void ApplyPrimary();

    void ApplySecondary();
}
