/*
 * Represents one grid cell. It tracks its type, whether a bot is inside it and a flood-fill mark,
 * and keeps its material, layer, tag and side decorations in line with its type. Trigger events
 * from objects tagged Bot set the bot flag. Every type change except the one made in Start reports
 * the node's index to the decorator.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeController : MonoBehaviour
{
    #region Fields
    
	public bool needDecoration = true;
	public GameObject[] sideDecorations = new GameObject[4];
	public NodeIndex index;
	public NodeType nodeType;
	public bool isStatic = false;
    
    /// <summary>
    /// One material per type, picked once in Awake, so a node keeps the same look for a given type.
    /// </summary>
    private Dictionary<NodeType, Material> mMaterials;
    private MapGenerator mMapGenerator;
	private DecoratorController mDecorator;
    /// <summary>
    /// Layer number, not a mask, of Blocks; it is assigned while the node is a block.
    /// </summary>
    private int mMask;
    /// <summary>
    /// Half the collider width and height, used to place side decorations at the edges; z is minus
    /// a quarter of the depth, minus a further 0.1.
    /// </summary>
    private Vector3 mBoundsSize;
    private bool isContainsBot = false;
    private bool isMarked = false;

    #endregion

    #region Properties

    public bool IsContainsBot
    {
        get { return isContainsBot; }
        set { isContainsBot = value; }
    }

    #endregion


    #region Methods

	private void Awake()
	{
		mMapGenerator = FindObjectOfType<MapGenerator>();
		mDecorator = FindObjectOfType<DecoratorController>();
		
        mMaterials = new Dictionary<NodeType, Material>();
        foreach (NodeType type in System.Enum.GetValues(typeof(NodeType)))
        {
            mMaterials.Add(type, mMapGenerator.GetMaterial(type));
        }
		mMask = LayerMask.NameToLayer("Blocks");

        mBoundsSize = new Vector3(collider.bounds.size.x, collider.bounds.size.y, 0) / 2 - new Vector3(0, 0, collider.bounds.size.z / 4) - new Vector3(0, 0, 0.1f);
	}

	/// <summary>
	/// Applies the prefab's type without requesting decoration; static nodes return early.
	/// </summary>
	private void Start()
	{
		ChangeNode(nodeType, true);
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Bot")
		{
			ContainBot();
		}
	}
	
	private void OnTriggerExit(Collider collider)
	{
		if (collider.gameObject.tag == "Bot")
		{
			NoBot();
		}
	}

	/// <summary>
	/// Static nodes never change. Non-block nodes move to the default layer and lose their
	/// decorations, and both bar halves are tagged Bar.
	/// </summary>
	public void ChangeNode(NodeType nodeType, bool init = false)
	{
		if (isStatic)
			return;
		
		if (this.nodeType != nodeType && !init)
		{
			SetNeedDecoration();
		}
		
		this.nodeType = nodeType;
		renderer.material = mMaterials[nodeType];

		if (this.nodeType == NodeType.Block)
		{
			gameObject.layer = mMask;
		}
		else
		{
			gameObject.layer = 0;
			ClearDecoration();
		}
		
		if (this.nodeType == NodeType.BarForward || this.nodeType == NodeType.BarBackward)
		{
			tag = "Bar";
		}
		else
		{
			tag = "Untagged";
		}
	}

	/// <summary>
	/// Blocks ignore bots, so the flag stays false on them.
	/// </summary>
	public void ContainBot()
	{
		if (nodeType == NodeType.Block)
			return;
        isContainsBot = true;
	}
	
	public void NoBot()
	{
        isContainsBot = false;
	}
	
	/// <summary>
	/// Blocks are never marked, which keeps the flood fill from crossing them.
	/// </summary>
	public void SetMarked()
	{
        if (nodeType == NodeType.Block)
			return;
		isMarked = true;
    }

 	public void SetUnMarked()
	{
		isMarked = false;
    }

    public bool GetMarked()
    {
        return isMarked;
    }

	private void SetNeedDecoration()
	{
		mDecorator.SetNeedDecoration(index);
	}
	
	public void DecorateBorders()
	{
		ClearDecoration();
		DecorateSides();
		needDecoration = false;
	}
	
	
	public void ClearDecoration()
	{
		for (int i = 0; i < sideDecorations.Length; i++)
		{
			Destroy(sideDecorations[i]);
			sideDecorations[i] = null;
		}
	}
	
	private void DecorateSides()
	{
		SideDecorationData[] data = mDecorator.GetSidesData();
		for (int i = 0; i < data.Length; i++)
		{
			DecorateSide(data[i], i);
		}
	}
	
	/// <summary>
	/// side.checkNode is a neighbour offset. A decoration is added at the edge facing that
	/// neighbour when it is clear or a bar half, and removed when it is a block; other types keep
	/// whatever is there.
	/// </summary>
	private void DecorateSide(SideDecorationData side, int sideIndex)
	{
		NodeIndex checkNode = new NodeIndex(side.checkNode.i + index.i, side.checkNode.j + index.j);
		
		if (isClear(checkNode))
		{
			if (sideDecorations[sideIndex] == null)
			{
				GameObject decoration = Instantiate(mDecorator.GetSidePrefab()) as GameObject;
				decoration.transform.parent = gameObject.transform;
                decoration.transform.RotateAround(decoration.transform.position, -Vector3.forward, side.prefabRotation);

                float x = mBoundsSize.x * side.checkNode.i;
                float y = mBoundsSize.y * side.checkNode.j;
                float z = mBoundsSize.z;

                decoration.transform.localPosition = new Vector3(x, y, z);
                sideDecorations[sideIndex] = decoration;
			}
        }
        if (mDecorator.GetNodeType(checkNode) == NodeType.Block)
        {
			DestroyImmediate(sideDecorations[sideIndex]);
			sideDecorations[sideIndex] = null;
		}
	}

    private bool isClear(NodeIndex checkNode)
    {
        NodeType type = mDecorator.GetNodeType(checkNode);
        if (type == NodeType.Clear || type == NodeType.BarBackward || type == NodeType.BarForward)
            return true;
        return false;
    }

	#endregion
}
