/*
 * Moves a position along a trajectory over a fixed WalkTime. Each Update advances a distance
 * value, Path, at a speed of trajectory length divided by WalkTime, in the set direction. Position
 * is then resolved through LerpByLength. Reaching either end snaps to it and stops the walk.
 */
using System.Linq;
using UnityEngine;

/* UT Class: UTTrajectoryWalker
 * Let's you walk along a UTTrajectory.
 */
public class UTTrajectoryWalker
{

    private UTTrajectory mTrajectory;
    /// <summary>
    /// The direction is 1 for forward, -1 for backward and 0 for halted. It starts at 0, so Update
    /// does nothing until WalkForward or WalkBackward is called.
    /// </summary>
    private float mDirection;

    /* Constructor
     * 
     * param: trajectory - The trajectory to walk.
     * param: walkTime - How long should it take to go from start to end?
     * 
     */
    public UTTrajectoryWalker(UTTrajectory trajectory, float walkTime)
    {
        mTrajectory = trajectory;
        WalkTime = walkTime;
        Path = 0;
        // The trajectory needs at least one segment, or First throws an InvalidOperationException.
        Position = mTrajectory.Segments.First().Start;
    }

    /* Walking
     */

    /* Property: WalkTime
     * Determines how long to take from begin to end.
     */
    public float WalkTime { get; set; }

    /* Method: WalkForward
     * Sets direction to forward.
     */
    public void WalkForward()
    {
        mDirection = 1;
    }

    /* Method: WalkBackward
     * Sets direction to backwards.
     */
    public void WalkBackward()
    {
        mDirection = -1;
    }

    /* Method: Stop
     * Stops the movement meaning it clears the direction.
     */
    public UTTrajectoryWalker Stop()
    {
        mDirection = 0;
        return this;
    }

    /* Method: ToStart
     * Sets the position manually to start.
     */
    public UTTrajectoryWalker ToStart()
    {
        mDirection = 0;
        Path = 0;

        Position = mTrajectory.Segments.First().Start;

        return this;
    }

    /* Method: ToEnd
     * Sets the position manually to end.
     */
    public UTTrajectoryWalker ToEnd()
    {
        mDirection = 0;
        Path = mTrajectory.Length;

        Position = mTrajectory.Segments.Last().End;

        return this;
    }
    
    /* Method: Udpate
     * Does the walking.
     * 
     * param: delta - Passing Time.deltaTime should do.
     */
    public UTTrajectoryWalker Update(float delta)
    {
        if (mDirection == 0)
        {
            return this;
        }

        // With Length 12 and WalkTime 4 the speed is 3 units per second, so a delta of 0.02 moves
        // Path by 0.06.
        float speed = mTrajectory.Length / WalkTime;
        Path += mDirection * speed * delta;

        // ToStart and ToEnd clamp Path and set the direction to 0, so the walk halts at either end
        // instead of wrapping around.
        if (Path <= 0)
        {
            ToStart();
        }
        if (Path >= mTrajectory.Length)
        {
            ToEnd();
        }

        Position = mTrajectory.LerpByLength(Path);

        return this;
    }

    /* Position
     */

    /* Property: Position
     * Current position on the walk.
     * 
     * returns: Vector3 - The current position.
     */
    public Vector3 Position { get; private set; }

    /* Property: Path
     * The current path length meaning how far is this walk.
     */
    public float Path { get; private set; }

    /* Property: Length
     * The length of this trajectory walk.
     */
    public float Length { get { return mTrajectory.Length; } }
}
