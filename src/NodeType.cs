/*
 * Kinds of grid node, plus inspector entries listing candidate materials per kind.
 */
using System;
using UnityEngine;

[System.Serializable]
public enum NodeType
{
	Clear, Block, Current, BarForward, BarBackward, BarTemp
}

[System.Serializable]
public class Materials
{
	public NodeType nodeType;
	public Material[] materials;
}
