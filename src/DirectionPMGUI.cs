/// <summary>
/// The value is the sign of the list's direction. Forward lays elements out left to right, or top to
/// bottom for a vertical list.
/// </summary>
public enum DirectionPMGUI
{
    Forward = 1,
    Backward = -1
}
