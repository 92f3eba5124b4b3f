/// <summary>
/// Launch direction of the ball, as stored in BallMaster.
/// </summary>
public enum Direction
{
    left,
    Right,
    Up,
    Down
}
