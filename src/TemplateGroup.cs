/*
 * Adds no members to TemplateBase, so it only builds, sets up and starts its children.
 */
using UnityEngine;

public class TemplateGroup : TemplateBase
{
	#region Template Group
	#endregion
}
