/*
 * Builds the node grid to cover the main camera's view, with static block nodes around the edge,
 * and spawns and removes bots inside that border. Init creates the grid and GetNodes hands it out.
 * GetMaterial supplies node materials chosen at random from the inspector lists.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour
{

	public GameObject block;
	public GameObject clear;
	
	public GameObject[] bots;
	
	public Materials[] materials;
	
	private NodeController[,] mNodes;
	
	private Vector3 mScreenStartCoordinates;
	private Vector3 mScreenEndCoordinates;
	
	private Vector3 mNodeStartCoordinates;
	private Vector3 mNodeEndCoordinates;
	
	/// <summary>
	/// Border thickness in extra nodes. With these values, GenerateNodes makes column 0, the last
	/// column, rows 0 and 1 and the last row static.
	/// </summary>
	private int mBlocksLeft = 0,
			mBlocksRight = 0,
			mBlocksTop = 0,
			mBlocksBottom = 1;
	
	// Nodes count
	private int mNodesX;
	
	private int mNodesY;
	
	private float mNodeSize;

	private NodeController mRefreshNode;

	#region Properties

	public NodeController[,] GetNodes()
	{
		if (mNodes == null)
            GenerateNodes();
		return mNodes;
	}

	#endregion

	#region Methods

    #region Lifecycle

	/// <summary>
	/// Converts the screen corners to world space and sizes the grid from the clear prefab's width.
	/// It then shifts the grid left by half the overflow to centre it horizontally. Example: a view
	/// 10 units wide with 0.75-unit nodes needs 14 columns covering 10.5 units, so the grid starts
	/// 0.25 left of the screen edge.
	/// </summary>
	public void Init()
    {
        mScreenStartCoordinates = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        mScreenEndCoordinates = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        mNodeSize = clear.renderer.bounds.size.x;

        mNodesX = Mathf.CeilToInt((mScreenEndCoordinates.x - mScreenStartCoordinates.x) / mNodeSize);
        mNodesY = Mathf.CeilToInt((mScreenEndCoordinates.y - mScreenStartCoordinates.y) / mNodeSize);
		
		float difference = (mNodesX * mNodeSize - (mScreenEndCoordinates.x - mScreenStartCoordinates.x)) / 2;
		
		mNodeStartCoordinates = mScreenStartCoordinates + new Vector3(0, 0, 0) - new Vector3(difference, 0, 0);
        mNodeEndCoordinates = mScreenEndCoordinates - new Vector3(0, 0, 0);
		
		// One extra column and row beyond the rounded-up count.
		mNodesX++;
		mNodesY++;
		
        GenerateNodes();

		Invoke("RefreshNode", 1);
    }

	/// <summary>
	/// Every 0.25 seconds alternately creates and destroys a block instance at the grid's start
	/// corner at z -0.005; that instance is not part of mNodes.
	/// </summary>
	void RefreshNode()
	{
		if (mRefreshNode == null)
		{
			Vector3 position = new Vector3(mNodeStartCoordinates.x, mNodeStartCoordinates.y, -0.005f);
			mRefreshNode = (Instantiate(block, position, block.transform.rotation) as GameObject).GetComponent<NodeController>();
			mRefreshNode.gameObject.transform.parent = gameObject.transform;
		}
		else
		{
			DestroyImmediate(mRefreshNode.gameObject);
			mRefreshNode = null;
		}
		Invoke("RefreshNode", 0.25f);
	}

    #endregion

    #region Generator

    /// <summary>
    /// Replaces mNodes without destroying existing node objects. Border cells come from the block
    /// prefab and are marked static, so ChangeNode never alters them.
    /// </summary>
    public void GenerateNodes()
	{
        mNodes = new NodeController[mNodesX, mNodesY];

	    int xMax = mNodesX - 1 - mBlocksRight;
	    int yMax = mNodesY - 1 - mBlocksTop;

        for (int i = 0; i < mNodesX; i++)
		{
			for (int j = 0; j < mNodesY; j++)
			{
                Vector3 position = new Vector3(mNodeStartCoordinates.x + i * mNodeSize, 
						                       mNodeStartCoordinates.y + j * mNodeSize, 0);
			    if (i <= mBlocksLeft || j <= mBlocksBottom || i >= xMax || j >= yMax)
			    {
			        mNodes[i, j] = (Instantiate(block, position, block.transform.rotation) as GameObject).GetComponent<NodeController>();
			        mNodes[i, j].isStatic = true;
			    }
			    else
			    {
			        mNodes[i, j] = (Instantiate(clear, position, clear.transform.rotation) as GameObject).GetComponent<NodeController>();
			        mNodes[i, j].isStatic = false;
			    }
			    mNodes[i, j].index = new NodeIndex(i, j);
				mNodes[i, j].gameObject.transform.parent = gameObject.transform;
			}
		}
	}

	public void DestroyNodes()
	{
		NodeController[] nodes = FindObjectsOfType<NodeController>();
		for (int i = 0; i < nodes.Length; i++)
		{
			Destroy(nodes[i].gameObject);
		}
	}

	/// <summary>
	/// Null prefab entries are skipped, so fewer than number bots may appear. Positions are uniform
	/// within the area one node inside the border, and the X rotation is 45, 135, 225 or 315
	/// degrees.
	/// </summary>
	public void GenerateBots(int number)
	{
		for (int i = 0; i < number; i++)
		{
			GameObject prefab = bots[Random.Range(0, bots.Length)];
			if (prefab == null)
				continue;

			float x = Random.Range(mNodeStartCoordinates.x + mNodeSize * (mBlocksLeft + 1), 
			                       mNodeEndCoordinates.x - mNodeSize * (mBlocksRight + 1));
			float y = Random.Range(mNodeStartCoordinates.y + mNodeSize * (mBlocksBottom + 1),
			                       mNodeEndCoordinates.y - mNodeSize * (mBlocksTop + 1));
			
			Vector3 position = new Vector3(x, y, -1.0f);
            Quaternion rotation = new Quaternion();
            rotation.eulerAngles = new Vector3(45 + 90 * Random.Range(0, 4), prefab.transform.rotation.eulerAngles.y, 0);
			
			GameObject bot = Instantiate(prefab) as GameObject;
			bot.transform.position = position;
			bot.transform.rotation = rotation;

			bot.transform.parent = gameObject.transform;
		}
	}
	
	/// <summary>
	/// Bots are removed immediately rather than at frame end, so they are gone before LevelInit
	/// clears nodes and spawns new ones.
	/// </summary>
	public void DestroyBots()
	{
		BotController[] bots = FindObjectsOfType<BotController>();
		for (int i = 0; i < bots.Length; i++)
		{
			DestroyImmediate(bots[i].gameObject);
		}
	}

	/// <summary>
	/// Returns a random material from the first entry whose type matches, or null when none
	/// matches.
	/// </summary>
	public Material GetMaterial(NodeType nodeType)
	{
		if (materials.Length == 0)
			return null;
		for (int i = 0; i < materials.Length; i++)
		{
			if (materials[i].nodeType == nodeType)
			{
				int random = Random.Range(0, materials[i].materials.Length);
				return materials[i].materials[random];
			}
		}
		
		return null;
	}
    #endregion

    #endregion
}
