/*
 * Lists the nine image size modes, from Original to NineSlice.
 */
namespace lornerex.App.UI;


public enum uiImageSizeMode
{
    Original,
    Fit,
    Fill,
    Cover,
    FitWidth,
    FitHeight,
    Tile,
    TileScaled,
    NineSlice
}
