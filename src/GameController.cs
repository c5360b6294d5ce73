/*
 * Runs the grid game. The player presses on a clear node and drags to pick a horizontal or
 * vertical axis. On release, a bar grows one node per barTimer seconds in both directions until
 * each end meets a block. Each finished bar half becomes blocks, and then every clear area no bot
 * can reach is filled and scored. Update only detects the press and FixedUpdate drives the preview
 * and the growth; both do nothing while mPlay is false. Init must run first, because it finds the
 * map, decorator and UI that every other method uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{

    #region Fields

	/// <summary>
	/// Fraction of non-static nodes that must be blocks before the level ends; MakeBar checks it
	/// once no bar is growing.
	/// </summary>
	public float clearedMin = 0.8f;


	/// <summary>
	/// Raw points for the current level; GetScoresReal scales this down by lives lost, and that
	/// result is added to mScoresTotal when a level is passed or the game is lost.
	/// </summary>
	private int mScores = 0;
	private int mScoresTotal = 0;

	private int mLives = 3;
	private int mLevel = 1;
	private int mBotsCount = 2;

	/// <summary>
	/// Share of non-static nodes that are blocks, kept in 0..1 by SetCleared.
	/// </summary>
	private float mCleared = 0;
	/// <summary>
	/// Gates Update and FixedUpdate; it stays false during the demo, for half a second after a
	/// level starts, and after a win or loss.
	/// </summary>
	private bool mPlay = false;

    private UIController mUI;
    private MapGenerator mMapGenerator;
	private DecoratorController mDecorator;

	private int mMaskUI;
	private int mMaskBlocks;

	/// <summary>
	/// Screen position and grid index where the current press began; the drag is measured from
	/// mStartPosition to mCursorPosition.
	/// </summary>
	private Vector3 mStartPosition;
	private Vector3 mCursorPosition;
	private NodeIndex mStartNode;

	/// <summary>
	/// True from a press on a clear node until both bar ends stop; CheckAction ignores new presses
	/// meanwhile.
	/// </summary>
	private bool mAction = false;
	
	/// <summary>
	/// Set once the pointer is released and growth starts, so later fixed steps keep growing the
	/// bar even if the pointer is pressed again.
	/// </summary>
	private bool mMakeBar = false;
	private NodeController[,] mNodes;
	private int mNodesI;
	private int mNodesJ;
	
	public float barTimer = 0.5f;
	/// <summary>
	/// Time.time at which the next growth step may happen.
	/// </summary>
	private float mBarTimer = 0;
	/// <summary>
	/// Unsigned unit axis of the bar, (1,0) or (0,1), set by ShowBar; the sign comes from
	/// mBarDirection.
	/// </summary>
	private int iDir, jDir;
	
	/// <summary>
	/// Whether each bar end is still growing; cleared when it meets a block or is broken.
	/// </summary>
	private bool mMakeForward = false;
	private bool mMakeBackward = false;
	/// <summary>
	/// Growth steps taken: 0 means the start node is not yet placed, and n means the ends are n
	/// nodes from it.
	/// </summary>
	private int mBarNodeCounter = 0;
	/// <summary>
	/// +1 or -1 from the sign of the drag, so the forward end grows the way the pointer moved.
	/// </summary>
	private int mBarDirection = 1;
	private bool mBarHorizontal = false;
	
	/// <summary>
	/// False while that half still has to be turned into blocks once it stops.
	/// </summary>
	private bool mForwardBarDone = true;
	private bool mBackwardBarDone = true;
	
	/// <summary>
	/// Four neighbour offsets used by the flood fill.
	/// </summary>
	private NodeIndex[] indexDirections = new NodeIndex[]
	{
		new NodeIndex(1, 0), //Right
		new NodeIndex(-1, 0),//Left
		new NodeIndex(0, 1),//Up
		new NodeIndex(0, -1) //Down
	};
	
	#endregion

    #region Methods
	
    #region Lifecycle

    /// <summary>
    /// The map is built before DemoStart reads its grid; ClearMemory then starts a repeating unload
    /// every 10 seconds after a first run at 1 second.
    /// </summary>
    public void Init()
    {
        mMapGenerator = FindObjectOfType<MapGenerator>();
		mDecorator = FindObjectOfType<DecoratorController>();
        mUI = FindObjectOfType<UIController>();
		
		mMaskUI = 1 << LayerMask.NameToLayer("UI");
        mMaskBlocks = 1 << LayerMask.NameToLayer("Blocks");

        mMapGenerator.Init();
		mDecorator.Init();

		DemoStart();

		Invoke("ClearMemory", 1);
    }

    #endregion

    #region Game Methods

	public void GameStart()
	{
		InitGame();
		LevelInit();
	}

	/// <summary>
	/// Resets progress like a new game but with 16 bots and play left off, so bots are placed while
	/// no input is accepted.
	/// </summary>
	public void DemoStart()
	{
		InitGame();
		SetBotsCount(16);
		LevelInit(false);
	}
	
	public void GameRestart()
	{
		GameStart();
	}
	
	/// <summary>
	/// Adds this level's adjusted score to the total before the loss menu reads it.
	/// </summary>
	public void GameOver()
	{
		mPlay = false;

		ClearBarNodes();
		
		SetScoresTotal(GetScoresTotal() + GetScoresReal());

		mUI.MenuScoresLooseShow();
	}

	/// <summary>
	/// Resets input and bar state, lives, progress and score. It then clears every node and its bot
	/// flag and respawns bots; when play is true, input turns on after half a second.
	/// </summary>
	public void LevelInit(bool play = true)
	{
		mPlay = false;
		mAction = false;
		
		mMakeForward = false;
		mMakeBackward = false;
		
		mForwardBarDone = true;
		mBackwardBarDone = true;

		mStartPosition = new Vector3();
		mCursorPosition = new Vector3();
		mStartNode = null;
		
		SetLives(3);
		SetCleared(0);
		SetScores(0);

		mUI.LevelStatsInit(GetLevel());

		mMapGenerator.DestroyBots();
		ClearLevel();
		mMapGenerator.GenerateBots(GetBotsCount());
		
		if(play)
			Invoke("Play", 0.5f);
	}
	
	public void LevelEnd()
	{
		mPlay = false;

		ClearBarNodes();

		mUI.MenuScoresWinShow();
	}

	public void LevelNextStart()
	{
		SetLevelNext();
		LevelInit();
	}

	public void LevelRestart()
	{
		LevelInit();
	}

	/// <summary>
	/// Banks the level score and adds one bot per level, so starting from a new game, level 3 has 4
	/// bots.
	/// </summary>
	public void SetLevelNext()
	{
		SetScoresTotal(GetScoresTotal() + GetScoresReal());
		SetLevel(GetLevel() + 1);
		SetBotsCount(GetBotsCount() + 1);
	}
	
	public void GameQuit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Remaining lives over three: 3 lives give 1, and 1 life gives about 0.33.
	/// </summary>
	public float GetLevelStars()
	{
		return GetLives() / 3.0f;
	}
	
	#endregion

	#region Private Methods

	/// <summary>
	/// Caches the grid and its size, then resets total, level and bot count to a new game's values.
	/// </summary>
	private void InitGame()
	{
		mNodes = mMapGenerator.GetNodes();
		mNodesI = mNodes.GetLength(0);
		mNodesJ = mNodes.GetLength(1);

		SetScoresTotal(0);
		SetLevel(1);
		SetBotsCount(2);
	}

	void Update()
	{
		if (!mPlay)
			return;
		CheckAction();
	}
	
	void FixedUpdate()
	{
		if (!mPlay)
			return;
		GameProcessing();
	}

    #endregion

    #region Private Methods

    private void Play()
	{
		mPlay = true;
	}

	private void ClearMemory()
	{
		Resources.UnloadUnusedAssets();
		Invoke("ClearMemory", 10);
	}
	
	/// <summary>
	/// Starts an action only when no GUI control is active, the press misses the UI layer, and the
	/// main camera ray hits a Clear node.
	/// </summary>
	private void CheckAction()
	{
		if (mAction)
			return;
		if (!GetCursorPosition())
			return;
		if (GUIUtility.hotControl != 0)
			return;
		if (isUIPressed())
			return;
		Ray cursor = Camera.main.ScreenPointToRay(mCursorPosition);
		RaycastHit hit;
		if (Physics.Raycast(cursor, out hit))
		{
			NodeController controller = hit.collider.gameObject.GetComponent<NodeController>();
			if (controller != null && controller.nodeType == NodeType.Clear)
			{
				mStartPosition = mCursorPosition;
				mStartNode = controller.index;
				mAction = true;

				mUI.SoundPlay("Sound.BarStart");
			}
		}
	}
	
	/// <summary>
	/// Casts from the object named Camera against the UI layer only; returns false if that object
	/// is absent.
	/// </summary>
	private bool isUIPressed()
	{
		GameObject temp = GameObject.Find("Camera");
		if (temp != null)
		{
			
			Ray cursor = temp.camera.ScreenPointToRay(mCursorPosition);
			RaycastHit hit;
			if (Physics.Raycast(cursor, out hit, float.PositiveInfinity, mMaskUI))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// While the pointer is held and growth has not started, the preview follows the drag. Once the
	/// pointer is released, or growth has begun, MakeBar runs on each fixed step.
	/// </summary>
	private void GameProcessing()
	{
		if (mAction)
		{
			if (GetCursorPosition() && !mMakeBar)
			{
				ShowBar();
			}
			else
			{
				MakeBar();
			}
		}
		else
			mMakeBar = false;
	}
	
	/// <summary>
	/// The first call turns the start node into BarForward. Later calls extend each live end by one
	/// node per barTimer, turn a stopped half into blocks and flood-fill, end the action when both
	/// ends stop, and end the level once cleared reaches clearedMin.
	/// </summary>
	private void MakeBar()
	{
		mMakeBar = true;
		
		if (mBarNodeCounter == 0)
		{
			// Removes the preview and the start marker before the real bar begins.
			ClearNodes(NodeType.BarTemp);
			ClearNodes(NodeType.Current);

			mNodes[mStartNode.i, mStartNode.j].ChangeNode(NodeType.BarForward);
			mUI.SoundPlay("Sound.BarStart");
			
			mBarNodeCounter++;
			return;
		}
		
		
		if (mBarTimer < Time.time)
		{
			
			mBarTimer = Time.time + barTimer;
			if (mMakeForward)
			{
				mMakeForward = MakeBarDirection(iDir, jDir, NodeType.BarForward);
			}
			if (mMakeBackward)
			{
				mMakeBackward = MakeBarDirection(-iDir, -jDir, NodeType.BarBackward);
			}
			mBarNodeCounter++;
		}
		
		// Runs once per half, on the step where that half stops.
		if (!mMakeBackward && !mBackwardBarDone)
		{
			mBackwardBarDone = true;
			CreateBlockNodes(NodeType.BarBackward, false);
			FillAllBlocks();
		}
		
		if (!mMakeForward && !mForwardBarDone)
		{
			mForwardBarDone = true;
			CreateBlockNodes(NodeType.BarForward, false);
			FillAllBlocks();
		}
		
		if (!mMakeForward && !mMakeBackward)
		{
			mMakeBar = false;
			mAction = false;
		}
		
		if (GetCleared() >= clearedMin && !mMakeBar)
		{
			LevelEnd();
		}
	}
	
	/// <summary>
	/// Paints the node mBarNodeCounter steps from the start along the signed axis, or returns false
	/// without painting if that node is a block. Example: start (5,7) and a vertical drag downward
	/// give mBarDirection -1 and jDir 1, so step 2 paints (5,5) forward and (5,9) backward.
	/// </summary>
	private bool MakeBarDirection(int iDir, int jDir, NodeType nodeType)
	{
		int dirI = mStartNode.i + mBarDirection * iDir * mBarNodeCounter;
		int dirJ = mStartNode.j + mBarDirection * jDir * mBarNodeCounter;

        if (mNodes[dirI, dirJ].nodeType == NodeType.Block)
		    return false;
        else
        {
            mNodes[dirI, dirJ].ChangeNode(nodeType);
            return true;
        }
	}

	/// <summary>
	/// Stops whichever end the hit node belongs to and clears that half. It then refills
	/// unreachable areas and costs a life, which may end the game.
	/// </summary>
	public void BreakBar(GameObject target)
	{
		NodeType breakType = target.GetComponent<NodeController>().nodeType;

        if (breakType == NodeType.BarForward)
		    mMakeForward = false;
		if (breakType == NodeType.BarBackward)
		    mMakeBackward = false;
			
		ClearNodes(breakType);
		FillAllBlocks();
		LifeLost();
		
		mUI.SoundPlay("Sound.BarBreak");
	}
	
	/// <summary>
	/// Repaints the preview from the start node out to the blocks on both sides along the drag
	/// axis. It then arms both ends and resets the step count for MakeBar.
	/// </summary>
	private void ShowBar()
	{
		ClearNodes(NodeType.BarTemp);
		mNodes[mStartNode.i, mStartNode.j].ChangeNode (NodeType.Current);

		iDir = 0;
		jDir = 0;
		
		mBarHorizontal = IsHorizontalBar();
		
		if (IsHorizontalBar())
		{
			iDir = 1;
		}
		else
		{
			jDir = 1;	
		}
		
		ShowBarDirection(iDir, jDir);
		ShowBarDirection(-iDir, -jDir);

		mMakeForward = true;
		mMakeBackward = true;
		
		mForwardBarDone = false;
		mBackwardBarDone = false;
		
		mBarNodeCounter = 0;
	}
	
	/// <summary>
	/// Walks outward one node at a time, ignoring mBarDirection, and stops at the first block.
	/// </summary>
	private void ShowBarDirection (int iDir, int jDir)
	{
		int dirI = mStartNode.i + iDir;
		int dirJ = mStartNode.j + jDir;

        while (mNodes[dirI, dirJ].nodeType != NodeType.Block)
        {
            mNodes[dirI, dirJ].ChangeNode(NodeType.BarTemp);
            dirI = dirI + iDir;
            dirJ = dirJ + jDir;
        }
	}
	
	/// <summary>
	/// Resets only nodes of the given type to Clear.
	/// </summary>
	private void ClearNodes(NodeType nodeType)
	{
	    for (int i = 0; i < mNodesI; i++)
		{
		    for (int j = 0; j < mNodesJ; j++)
			{
                if (mNodes[i, j].nodeType == nodeType)
				    mNodes[i, j].ChangeNode(NodeType.Clear);
			}
		}
	}
	
	/// <summary>
	/// Resets every non-block node to Clear, wiping bars, previews and markers together.
	/// </summary>
	private void ClearNodes()
	{
	    for (int i = 0; i < mNodesI; i++)
		{
		    for (int j = 0; j < mNodesJ; j++)
			{
	            if (mNodes[i, j].nodeType != NodeType.Block)
				    mNodes[i, j].ChangeNode(NodeType.Clear);
			}
		}
	}

	public void ClearBarNodes()
	{
		ClearNodes();
	}
	
	/// <summary>
	/// Turns every non-static node of the given type into a block, skipping marked nodes when
	/// checkMarked is set. Each conversion scores, and afterwards the cleared share is recomputed
	/// and borders are redecorated.
	/// </summary>
	private void CreateBlockNodes (NodeType nodeType, bool checkMarked = false)
	{
		for (int i = 0; i < mNodesI; i++)
		{
		    for (int j = 0; j < mNodesJ; j++)
			{
                if (mNodes[i, j].nodeType == nodeType)
				{
                    if (checkMarked && mNodes[i, j].GetMarked())
						continue;
					
                    if (mNodes[i, j].isStatic)
						continue;
                    mNodes[i, j].ChangeNode(NodeType.Block);
					
					AddScores(1);
				}
			}
		}
		
		SetClearedNodes();

        mDecorator.DecorateBorders();
	}
	
	/// <summary>
	/// Counts only non-static nodes; for example, 60 blocks out of 100 gives 0.6.
	/// </summary>
	private void SetClearedNodes()
	{
		int blocksTotal = 0;
		int nodesTotal = 0;
		
		for (int i = 0; i < mNodesI; i++)
		{
		    for (int j = 0; j < mNodesJ; j++)
			{
                if(mNodes[i, j].isStatic)
					continue;
				
                if (mNodes[i, j].nodeType == NodeType.Block)
					blocksTotal++;
				
				nodesTotal++;
			}
		}
		
		SetCleared(blocksTotal, nodesTotal);
	}

    /// <summary>
    /// ChangeNode leaves static border nodes as they are, so only the inner field resets.
    /// </summary>
    private void ClearLevel()
    {
        for (int i = 0; i < mNodesI; i++)
        {
            for (int j = 0; j < mNodesJ; j++)
            {
                mNodes[i, j].ChangeNode(NodeType.Clear);
				mNodes[i, j].NoBot();
            }
        }

        mDecorator.DecorateBorders();
    }
	
	/// <summary>
	/// Mouse button 0 takes priority over touch. A false result means nothing is pressed, and
	/// mCursorPosition keeps its last value.
	/// </summary>
	private bool GetCursorPosition()
	{
		if (Input.GetMouseButton(0))
		{
			mCursorPosition = Input.mousePosition;
		}
		else if (Input.touchCount > 0)
		{
			mCursorPosition = Input.GetTouch(0).position;
		}
		else
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The larger drag component picks the axis, and ties go vertical; mBarDirection is set as a
	/// side effect, with a zero drag giving -1.
	/// </summary>
	private bool IsHorizontalBar()
	{
		if (Mathf.Abs(mCursorPosition.x - mStartPosition.x) > Mathf.Abs (mCursorPosition.y - mStartPosition.y))
		{
			mBarDirection = mCursorPosition.x - mStartPosition.x > 0? 1: -1;
			return true;
		}
		else
		{
			mBarDirection = mCursorPosition.y - mStartPosition.y > 0? 1: -1;
			return false;
		}
	}
	
	/// <summary>
	/// Marks every node reachable without crossing blocks from a clear node that holds a bot. It
	/// then turns all unmarked clear nodes into blocks, so any area without a bot gets filled.
	/// </summary>
	private void FillAllBlocks()
	{
		ClearMarks();
		
		List<NodeIndex> nodes = FindNodesWithBots ();
		
		FillMarks(nodes);
		FillBlocks();
		ClearMarks();
	}
	
	private void ClearMarks()
	{
		for (int i = 0; i < mNodesI; i++)
		{
		    for (int j = 0; j < mNodesJ; j++)
			{
				mNodes[i, j].SetUnMarked();
			}
		}
	}
	
	private void FillMarks (List<NodeIndex> nodes)
	{
		for (int i = 0; i < nodes.Count; i++)
		{
			SetMarksAroundNode(nodes[i]);
		}
	}
	
	/// <summary>
	/// Recursive depth-first flood over the four neighbours; blocks stop it and are never marked.
	/// </summary>
	private void SetMarksAroundNode (NodeIndex index)
	{
        if (mNodes[index.i, index.j].nodeType == NodeType.Block)
			return;
		
		mNodes[index.i, index.j].SetMarked();
		
		NodeIndex current = new NodeIndex(0, 0);
		for (int i = 0; i < indexDirections.Length; i++)
		{
			current.i = index.i + indexDirections[i].i;
			current.j = index.j + indexDirections[i].j;
			if (current.i < 0 || current.j < 0 || 
                current.i >= mNodesI || current.j >= mNodesJ)
				continue;
			
			if (mNodes[current.i, current.j].GetMarked())
				continue;

            SetMarksAroundNode(current);
		}
	}

	private List<NodeIndex> FindNodesWithBots()
	{
		List<NodeIndex> nodes = new List<NodeIndex>();
		
		for (int i = 0; i < mNodesI; i++)
		{
            for (int j = 0; j < mNodesJ; j++)
			{
                // Only clear nodes seed the flood, so a bot standing on a bar node does not keep
                // its area open by itself.
                if (mNodes[i, j].IsContainsBot && mNodes[i, j].nodeType == NodeType.Clear)
				{
					nodes.Add(mNodes[i, j].index);
				}
			}
		}
		
		return nodes;
	}
	
	private void FillBlocks()
	{
		CreateBlockNodes(NodeType.Clear, true);
	}
	
	private void LifeLost()
	{
		SetLives(GetLives() - 1);
		if (GetLives() == 0)
			GameOver();
	}
	
	/// <summary>
	/// Each new block is worth the bot count, so 10 blocks with 3 bots add 30.
	/// </summary>
	private void AddScores(int blocksCount)
	{
		mScores = GetScores() + (blocksCount * GetBotsCount());
	}
	
	public int GetScores()
	{
		return mScores;
	}
	
	/// <summary>
	/// The divisor is 4 minus lives: 3 lives keep the full score, 1 life keeps a third, and 0 lives
	/// keep a quarter.
	/// </summary>
	public int GetScoresReal()
	{
		return (mScores / (4 - GetLives()));
	}
	
	public void SetScores(int value)
	{
		mScores = value;
		if (mScores < 0)
			mScores = 0;
	}
	
	public int GetScoresTotal()
	{
		return mScoresTotal;
	}
	
	public void SetScoresTotal(int value)
	{
		mScoresTotal = value;
		if (mScoresTotal < 0)
			mScoresTotal = 0;
	}

    public int GetLives()
    {
	    return mLives;
    }
	
    /// <summary>
    /// Clamped at zero and pushed to the UI.
    /// </summary>
    public void SetLives(int value)
    {
	    mLives = value;
	    if (mLives < 0)
	    	mLives = 0;
		
		mUI.SetLives(mLives);
    }
	
    public int GetLevel()
    {
	    return mLevel;
    }
	
    /// <summary>
    /// Clamped to 1..1000.
    /// </summary>
    public void SetLevel(int value)
    {
	    mLevel = Mathf.Clamp(value, 1, 1000);
    }
	
    public float GetCleared()
    {
	    return mCleared;
    }
	
    public int GetBotsCount()
    {
	    return mBotsCount;
    }
	
    /// <summary>
    /// Clamped to 1..1000.
    /// </summary>
    public void SetBotsCount(int value)
    {
	    mBotsCount = Mathf.Clamp(value, 1, 1000);
    }
	
    public void SetCleared(float value)
    {
		mCleared = Mathf.Clamp(value, 0, 1);
		mUI.SetProgress(mCleared);
    }
	
    /// <summary>
    /// With no non-static nodes the previous value is kept.
    /// </summary>
    public void SetCleared(int nodesBlock, int nodesTotal)
    {
	    if (nodesTotal > 0)
	    	SetCleared((float)nodesBlock / (float)nodesTotal);
    }
	
	#endregion
	
	#endregion
}
