/*
 * Adds no members to TemplateBase. TemplateOptions derives from it.
 */
using UnityEngine;

public class TemplateMenu : TemplateBase
{
	#region Template Menu
	#endregion
}
