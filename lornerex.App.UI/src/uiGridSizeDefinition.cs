/*
 * Holds the size rule for one grid row or column. It stores a mode (Content by default), a value
 * of 1, a Min/Max range from 0 to float.MaxValue and a stretch flag, and the constructor can set
 * all five at once.
 */
using SkiaSharp; 

namespace lornerex.App.UI;

public class uiGridSizeDefinition
{
    public uiGridSizeDefinition() { }

    public uiGridSizeDefinition(uiSizeMode mode, float value = 1.0f, float min = 0.0f, float max = float.MaxValue, bool isStretched = false)
    {
        Mode = mode;
        Value = value;
        Min = min;
        Max = max;
        IsStretched = isStretched;
    }

    public uiSizeMode Mode { get; set; } = uiSizeMode.Content;
    public float Value { get; set; } = 1;
    public float Min { get; set; } = 0;
    public float Max { get; set; } = float.MaxValue;

    public bool IsStretched { get; set; } = false;
}
