/// <summary>
/// Adds no members, so its instances carry only what TemplateBase defines.
/// </summary>
public class TemplatePanel : TemplateBase
{
}
