/*
 * A neighbour offset and the rotation, in degrees, for one side decoration.
 */
using UnityEngine;

[System.Serializable]
public class SideDecorationData
{
	public NodeIndex checkNode;
	public float prefabRotation;
}
