/// <summary>
/// Key-value store whose contents are loaded and saved as a whole.
/// </summary>
public interface IStorage
{
    bool HasKey(string key);

    object GetValue(string key);

    void SetValue(string key, object value);

    bool Load();

    void Save();
}
