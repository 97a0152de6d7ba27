/// <summary>
/// The value is the axis index that SlideListPMGUI reads vectors with.
/// </summary>
public enum AlignmentPMGUI
{
    Horizontal = 0,
    Vertical = 1
}
