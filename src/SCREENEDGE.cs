/// <summary>
/// A screen edge. NONE is first, so it is the default value.
/// </summary>
public enum SCREENEDGE
{
    NONE,
    LEFT,
    RIGHT,
    BOTTOM,
    TOP
}
