/// <summary>
/// Mutable grid coordinate; i is the column and j the row.
/// </summary>
public class NodeIndex
{
    public int i;
    public int j;

    public NodeIndex(int i, int j)
    {
        this.i = i;
        this.j = j;
    }
}
