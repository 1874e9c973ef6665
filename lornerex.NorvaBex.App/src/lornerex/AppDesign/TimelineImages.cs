/*
 * Holds the timeline's icons as static bitmaps, each a RES_BITMAP_Placeholder named after its own
 * field plus ".png" and given a fixed pixel size: 24 by 24 for the tool buttons, 16 by 16 for the
 * tree's node markers.
 */
using lornerex.App.UI;

namespace lornerex.AppDesign;

/// <summary>The timeline's button and tree icons (no art ships: blank placeholders).</summary>
internal static class TimelineImages
{
	/// <summary>
	/// Because the name comes from nameof, renaming a field also renames the file it asks for.
	/// </summary>
	public static readonly RES_BITMAP ZoomToFit = new RES_BITMAP_Placeholder(nameof(ZoomToFit) + ".png", 24, 24);
	public static readonly RES_BITMAP ZoomOut = new RES_BITMAP_Placeholder(nameof(ZoomOut) + ".png", 24, 24);
	public static readonly RES_BITMAP ZoomIn = new RES_BITMAP_Placeholder(nameof(ZoomIn) + ".png", 24, 24);
	public static readonly RES_BITMAP MoveLeft = new RES_BITMAP_Placeholder(nameof(MoveLeft) + ".png", 24, 24);
	public static readonly RES_BITMAP MoveRight = new RES_BITMAP_Placeholder(nameof(MoveRight) + ".png", 24, 24);
	public static readonly RES_BITMAP TimeZone = new RES_BITMAP_Placeholder(nameof(TimeZone) + ".png", 24, 24);
	public static readonly RES_BITMAP Extra = new RES_BITMAP_Placeholder(nameof(Extra) + ".png", 24, 24);
	public static readonly RES_BITMAP NodeOpened = new RES_BITMAP_Placeholder(nameof(NodeOpened) + ".png", 16, 16);
	public static readonly RES_BITMAP NodeClosed = new RES_BITMAP_Placeholder(nameof(NodeClosed) + ".png", 16, 16);
}
