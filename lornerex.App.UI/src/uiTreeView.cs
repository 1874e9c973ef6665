/*
 * Defines a tree node model grown through AddNode, the argument object used to draw one node's
 * row, and a holder for expanded and selected entries plus a scroll offset. Row drawing is cursor
 * based: DrawText, DrawImage and SkipX each place content at CurrentX and then move it right, so
 * successive calls lay out a row left to right.
 */
using SkiaSharp;

namespace lornerex.App.UI;

public class uiTreeNode
{
    public string Identity { get; internal set; }
    public string Caption { get; set; }
    public object Data { get; set; }
    public bool IsExpanded { get; internal set; }

    public uiTreeNode Parent { get; internal set; }

    public List<uiTreeNode> Children { get; } = new();

    public int Level { get; internal set; }

    public bool HasChildren => Children.Count > 0;

    /// <summary>
    /// Outside this assembly, nodes are created only through AddNode, which sets the parent and
    /// level.
    /// </summary>
    internal uiTreeNode(string identity, string caption,
                        object data, uiTreeNode parent,
                        int level)
    {
        Identity = identity;
        Caption = caption;
        Data = data;
        Parent = parent;
        Level = level;
    }

    /// <summary>
    /// The child's Level is one more than this node's; identities are not checked for duplicates.
    /// </summary>
    public uiTreeNode AddNode(string identity, string caption, object data = null)
    {
        var node = new uiTreeNode(identity, caption, data, this, Level + 1);

        Children.Add(node);

        return node;
    }

    /// <summary>
    /// Removes direct children only; they keep their Parent reference.
    /// </summary>
    public void Clear()
    {
        Children.Clear();
    }
}

public class DrawNodeEventArgs : EventArgs
{
    public SKCanvas Canvas { get; internal set; }
    public SKRect Bounds { get; internal set; }
    public uiTreeNode Node { get; internal set; }
    public object Data => Node?.Data;

    public bool IsSelected { get; internal set; }
    public bool IsFocused { get; internal set; }
    public bool IsHovered { get; internal set; }

    public SKColor ForeColor { get; set; }
    public SKColor BackColor { get; set; }

    public float CurrentX { get; set; }

    internal uiFont Font { get; set; }

    /// <summary>
    /// Reused by every DrawText call, which sets color, typeface and size each time.
    /// </summary>
    readonly SKPaint _paint = new()
                              {
                                  IsAntialias = true
                              };

    /// <summary>
    /// Text wider than reservedWidth is clipped at that width, and the cursor advances by the width
    /// plus a 4 px gap. Save and Restore confine the clip to this call. Font must be set before
    /// calling.
    /// </summary>
    public void DrawText(string text,
                         SKColor? color = null,
                         float? reservedWidth = null)
    {
        if (string.IsNullOrEmpty(text))
            return;

        _paint.Color = color ?? ForeColor;
        _paint.Typeface = Font.NativeFont.Typeface;
        _paint.TextSize = Font.NativeFont.Size;

        float measured = _paint.MeasureText(text);
        float width = reservedWidth ?? measured;

        Canvas.Save();

        Canvas.ClipRect(new SKRect(CurrentX,
                                   Bounds.Top,
                                   CurrentX + width,
                                   Bounds.Bottom),
                        SKClipOperation.Intersect,
                        false);

        // Baseline that roughly centres the text vertically; for Bounds 0 to 20 and size 12, y =
        // 10 + 6 - 2 = 14.
        float y = Bounds.MidY + Font.NativeFont.Size / 2f - 2;

        Canvas.DrawText(text,
                        CurrentX,
                        y,
                        _paint);

        Canvas.Restore();

        CurrentX += width + 4;
    }

    /// <summary>
    /// The image is 70% of the row height, keeps its aspect ratio and is centred in reservedWidth.
    /// Example: row height 20 and a 32 by 16 bitmap give 28 by 14, and reservedWidth 40 shifts the
    /// image right by 6.
    /// </summary>
    public void DrawImage(uiBitmapResource bmp,
                          float? reservedWidth = null)
    {
        if (bmp?.Image == null)
            return;

        float imageSize = Bounds.Height * 0.7f;
        float imageWidth = imageSize * bmp.Image.Width / bmp.Image.Height;

        float allocated = reservedWidth ?? imageWidth;

        float left = CurrentX + (allocated - imageWidth) / 2f;
        float top = Bounds.MidY - imageSize / 2f;

        Canvas.DrawImage(bmp.Image,
                         new SKRect(left,
                                    top,
                                    left + imageWidth,
                                    top + imageSize),
                         new SKSamplingOptions(
                             SKFilterMode.Linear,
                             SKMipmapMode.Linear));

        CurrentX += allocated + 4;
    }

    public void SkipX(float pixels)
    {
        CurrentX += pixels;
    }
}

/// <summary>
/// Holds expanded and selected entries and a scroll offset; no code shown here reads or writes it.
/// </summary>
public class uiTreeState
{
    public List<string> Expanded { get; set; } = new();
    public List<string> Selected { get; set; } = new();
    public float ScrollOffset { get; set; }
}
