/*
 * Keeps which map nodes need their borders redecorated and gives out the side offsets, rotations,
 * side prefab and neighbour types used for it. Init caches the MapGenerator's grid and must run
 * before any other call.
 */
using UnityEngine;

public class DecoratorController : MonoBehaviour
{
    #region Fields

	public GameObject sidePrefab;
	/// <summary>
	/// Each entry pairs a neighbour offset with the rotation, in degrees, of the side facing it; up
	/// is j + 1.
	/// </summary>
	public SideDecorationData[] sides = new SideDecorationData[]
	{
		new SideDecorationData { checkNode = new NodeIndex(0, 1), prefabRotation = 0 }, //Up
		new SideDecorationData { checkNode = new NodeIndex(1, 0), prefabRotation = 90 }, //Right
		new SideDecorationData { checkNode = new NodeIndex(0, -1), prefabRotation = 180 }, //Down
		new SideDecorationData { checkNode = new NodeIndex(-1, 0), prefabRotation = 270 } //Left
	};

	private NodeController[,] mNodes;

    #endregion

    #region Methods

	public void Init()
	{
		mNodes = FindObjectOfType<MapGenerator>().GetNodes();
	}

	public void SetNeedDecoration(NodeIndex index)
	{
		// A node and its four neighbours are marked, since a change alters the borders next to it.
		// Cells outside the grid are skipped.
		SetNeedDecoration(index.i, index.j);
		SetNeedDecoration(index.i + 1, index.j);
		SetNeedDecoration(index.i - 1, index.j);
		SetNeedDecoration(index.i, index.j + 1);
		SetNeedDecoration(index.i, index.j - 1);
	}

	public void DecorateBorders()
	{
		foreach (NodeController node in mNodes)
		{
			if (node.needDecoration && node.nodeType == NodeType.Block)
				node.DecorateBorders();
			// The flag is cleared on every node, so the next call redraws only nodes marked since.
			node.needDecoration = false;
		}
	}

	public SideDecorationData[] GetSidesData()
	{
		return sides;
	}

	public GameObject GetSidePrefab()
	{
		return sidePrefab;
	}

	public NodeType GetNodeType(NodeIndex index)
	{
		// Cells outside the grid count as Block, so index (-1, 0) gives Block.
		if (!IsInside(index.i, index.j))
			return NodeType.Block;
		return mNodes[index.i, index.j].nodeType;
	}

	private void SetNeedDecoration(int i, int j)
	{
		if (IsInside(i, j))
			mNodes[i, j].needDecoration = true;
	}

	private bool IsInside(int i, int j)
	{
		return i >= 0 && j >= 0 && i < mNodes.GetLength(0) && j < mNodes.GetLength(1);
	}

	#endregion
}
