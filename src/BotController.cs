/*
 * Moves a bot in a straight line, bouncing it off blocks, and asks the GameController to break any
 * bar it touches.
 */
using UnityEngine;

public class BotController : MonoBehaviour
{
    #region Fields

	public float speed = 2.0f;

	private Vector3 mDirection;
	private GameController mGame;
	private int mMaskBlocks;

    #endregion

    #region Methods

	private void Start()
	{
		mGame = FindObjectOfType<GameController>();
		mMaskBlocks = 1 << LayerMask.NameToLayer("Blocks");
		mDirection = transform.forward;
	}

	private void FixedUpdate()
	{
		Vector3 step = mDirection * speed * Time.deltaTime;
		Vector3 extents = collider.bounds.extents;

		// Each axis is probed separately, one step plus half the bot's size ahead: 2 * 0.02 = 0.04
		// plus 0.25 gives 0.29. A hit flips only that axis.
		if (IsBlocked(new Vector3(Mathf.Sign(step.x), 0, 0), extents.x + Mathf.Abs(step.x)))
			mDirection.x = -mDirection.x;
		if (IsBlocked(new Vector3(0, Mathf.Sign(step.y), 0), extents.y + Mathf.Abs(step.y)))
			mDirection.y = -mDirection.y;

		transform.position += mDirection * speed * Time.deltaTime;
	}

	private bool IsBlocked(Vector3 direction, float distance)
	{
		RaycastHit hit;
		return Physics.Raycast(new Ray(transform.position, direction), out hit, distance, mMaskBlocks);
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Bar")
			mGame.BreakBar(other.gameObject);
	}

	#endregion
}
