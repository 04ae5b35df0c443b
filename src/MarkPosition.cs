/// <summary>
/// The side of a jewel on which GameHint.Show puts the hint arrow, valued as GameEngine's
/// HINT_DRECTION_* of the move: left 1, right 2, up 3 (TOP) and down 4 (BOTTOM).
/// </summary>
public enum MarkPosition
{
    LEFT = 1,
    RIGHT = 2,
    TOP = 3,
    BOTTOM = 4
}
