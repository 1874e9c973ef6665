/*
 * Lists the six layout types: margin, dock, flow, grid, tile and absolute.
 */
namespace lornerex.App.UI;






public enum uiLayoutType
{
    Margin,
    Dock,
    Flow,
    Grid,
    Tile,
    Absolute,
}
