/*
 * Adds keyboard navigation to the context popup. Up and Down cycle focus through the focusable
 * tiles among the content panel's direct children, wrapping at both ends; Home and End jump to the
 * first and last tile, and Escape cancels. FocusInitial records a request that Initialize carries
 * out once, focusing the preferred tile or else the first focusable one.
 */
using SkiaSharp;

namespace lornerex.App.UI;

public class uiDialog_Context_List : uiDialog_Context
{
  private uiTile initialFocusTarget;
  private bool initialFocusRequested;

  public uiDialog_Context_List(string classes = null, uiStyle style = null) : base(classes, style)
  {
  }

  /// <summary>
  /// Must be called before Initialize runs for it to take effect; a null preferred tile means the
  /// first focusable one.
  /// </summary>
  public void FocusInitial(uiTile preferred = null)
  {
    initialFocusTarget = preferred;
    initialFocusRequested = true;
  }

  public override void Initialize()
  {
    base.Initialize();
    if (initialFocusRequested)
    {
      // Cleared first so a later Initialize does not move focus again.
      initialFocusRequested = false;
      var tiles = GetFocusableTiles();
      if (tiles.Count == 0)
        return;
      var target = initialFocusTarget ?? tiles[0];
      FocusTile(target);
    }
  }

  public override void KeyPress(uiKeyInfo keyInfo, EventParams prms)
  {
    switch (keyInfo.KeyCode)
    {
      case uiKeys.Escape:
        DialogResult.Cancel();
        prms.Handled = true;
        break;
      case uiKeys.Up:
        MoveFocus(-1);
        prms.Handled = true;
        break;
      case uiKeys.Down:
        MoveFocus(1);
        prms.Handled = true;
        break;
      case uiKeys.Home:
        {
          var tiles = GetFocusableTiles();
          if (tiles.Count > 0)
            FocusTile(tiles[0]);
          prms.Handled = true;
        }
        break;
      case uiKeys.End:
        {
          var tiles = GetFocusableTiles();
          if (tiles.Count > 0)
            FocusTile(tiles[^1]);
          prms.Handled = true;
        }
        break;
      default:
        base.KeyPress(keyInfo, prms);
        break;
    }
  }

  private List<uiTile> GetFocusableTiles()
  {
    var list = new List<uiTile>();
    ContentControl.Children.ForEach(ch =>
    {
      if (ch is uiTile tile && tile.IsFocusable)
        list.Add(tile);
    });
    return list;
  }

  private void MoveFocus(int delta)
  {
    var tiles = GetFocusableTiles();
    if (tiles.Count == 0)
      return;

    int current = -1;
    for (int i = 0; i < tiles.Count; i++)
    {
      if (tiles[i].IsFocused)
      {
        current = i;
        break;
      }
    }

    // With no focused tile, Down starts at the first tile and Up at the last; e.g. with 3 tiles
    // and delta -1, current becomes 3 and next 2.
    if (current < 0)
      current = delta > 0 ? -1 : tiles.Count;

    int next = current + delta;
    // Wraps around: Up from the first tile goes to the last, Down from the last goes to the first.
    if (next < 0) next = tiles.Count - 1;
    if (next >= tiles.Count) next = 0;

    FocusTile(tiles[next]);
  }

  private void FocusTile(uiTile tile)
  {
    // Highlight is a background color: all tiles get a transparent background, so only the target
    // shows the secondary color.
    ContentControl.Children.ForEach(ch =>
    {
      if (ch is uiTile t)
        t.ColorNormalBack = SKColors.Transparent;
    });

    tile.ColorNormalBack = Theme.Color_BackgroundSecondary;
    tile.IsFocused = true;
  }
}
