namespace WordTown.Core
{
    /// <summary>
    /// Reading direction of an answer on the board; Left and Right are horizontal.
    /// </summary>
    public enum WordOrientation
    {
        Right,
        Up,
        Left,
        Down,
    }
}
