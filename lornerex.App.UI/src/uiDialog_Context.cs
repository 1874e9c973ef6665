/*
 * Provides a popup whose single content panel is positioned absolutely. AlignToRect places it
 * under or over an anchor rectangle, sized to its measured content but capped at a third of the
 * view width and half its height. TargetRect instead centers it inside a given rectangle. A click
 * handled by the dialog's Click override cancels the dialog.
 */
using SkiaSharp;

namespace lornerex.App.UI;

public class uiDialog_Contecxt_Content : uiObject
{
  public uiDialog_Contecxt_Content(string classes = null, uiStyle style = null) : base(classes, style)
  {
    Design();
    Style.Apply(this, classes);
  }

  private void Design()
  {
    // Initial panel layout: width between 10x and 32x, height between 1h and 10h, with vertical
    // scrolling; both placement methods later overwrite the position and size.
    Setup
        .Layout_Absolute(100, 100)
        .Width_Content("10x", "32x")
        .Height_Content("1h", "10h")
        .ScrollingV(true)
        .Padding("3x")
        .ColorBackground(SKColors.White);
  }
}

public class uiDialog_Context : uiDialog_Base
{
  public uiDialog_Context(string classes = null, uiStyle style = null) : base(classes, style)
  {
    ContentControl = Add<uiDialog_Contecxt_Content>(o => { });
    Style.Apply(this, classes);
  }

  public uiDialog_Contecxt_Content ContentControl { get; private set; }

  public void AlignToRect(SKRect anchorScreenRect)
  {
    var v = uiEngine.ViewInfo_ths;
    var viewW = v.Width;
    var viewH = v.Height;

    var maxW = viewW / 3;
    var maxH = viewH / 2;
    var anchorW = anchorScreenRect.Width;
    var m = ContentControl.Measure(new(maxW, false), new(maxH, false));

    // The popup is at least as wide as the anchor, then capped at a third of the view width.
    float targetW = Math.Max(m.Size.Width, anchorW);
    float targetH = m.Size.Height;

    if (targetW > maxW) targetW = maxW;
    if (targetH > maxH) targetH = maxH;

    var spaceBelow = viewH - anchorScreenRect.Bottom;
    var spaceAbove = anchorScreenRect.Top;

    float y;
    // Prefers below, then above. Example: view height 800, anchor top 680, bottom 700, height 300;
    // 100 below is too small, 680 above fits, so y is 380.
    if (targetH <= spaceBelow)
    {
      y = anchorScreenRect.Bottom;
    }
    else if (targetH <= spaceAbove)
    {
      y = anchorScreenRect.Top - targetH;
    }
    else
    {
      // When neither side fits, the larger side is used and the height shrinks to that space.
      if (spaceBelow >= spaceAbove)
      {
        y = anchorScreenRect.Bottom;
        targetH = spaceBelow;
      }
      else
      {
        targetH = spaceAbove;
        y = anchorScreenRect.Top - targetH;
      }
    }

    var x = anchorScreenRect.Left;

    // Shifts left so the right edge stays in the view, then clamps the left edge at zero.
    if (x + targetW > viewW)
      x = viewW - targetW;
    if (x < 0)
      x = 0;

    ContentControl.Setup
        .Layout_Absolute(x, y)
        .Width(targetW)
        .Height(targetH);
  }

  public void TargetRect(SKRect screenRect)
  {
    // Measured within the target size, clipped to it, then centered, e.g. a 100-wide result in a
    // 300-wide rectangle starting at 50 gets x 150.
    var m = ContentControl.Measure(new(screenRect.Width, false), new(screenRect.Height, false));

    float w = Math.Min(m.Size.Width, screenRect.Width);
    float h = Math.Min(m.Size.Height, screenRect.Height);

    float x = screenRect.Left + (screenRect.Width - w) / 2f;
    float y = screenRect.Top + (screenRect.Height - h) / 2f;

    ContentControl.Setup
        .Layout_Absolute(x, y)
        .Width(w)
        .Height(h);
  }

  public override void Click(uiEvent_Click evt, ref bool handled)
  {
    DialogResult.Cancel();
    handled = true;
  }
}
