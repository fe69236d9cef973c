/// <summary>
/// Names position, per-axis, scale and color properties, in local and world forms.
/// </summary>
public enum LeanProp
{
    position,
    localPosition,
    x,
    y,
    z,
    localX,
    localY,
    localZ,
    scale,
    color
}
