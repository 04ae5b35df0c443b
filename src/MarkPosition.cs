/// <summary>
/// The side of a jewel on which GameHint.Show puts the hint arrow, valued as GameEngine's
/// HINT_DRECTION_* of the move: left 1, right 2 (BOTTOM: the arrow to the right, turned 0),
/// up 3 (TOP) and down 4 (RIGHT: the arrow below, turned 270).
/// </summary>
public enum MarkPosition
{
    LEFT = 1,
    BOTTOM = 2,
    TOP = 3,
    RIGHT = 4
}
