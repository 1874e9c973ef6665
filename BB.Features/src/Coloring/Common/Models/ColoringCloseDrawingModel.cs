/*
 * Readonly pair of game data and a drawing model, both kept as the references passed in. Drawing
 * is the ColoringDrawingModel type from the Drawing namespace.
 */
namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringCloseDrawingModel
    {
        public readonly ColoringGameDataModel GameData;
        public readonly Drawing.ColoringDrawingModel Drawing;

        public ColoringCloseDrawingModel(ColoringGameDataModel gameData, Drawing.ColoringDrawingModel drawing)
        {
            GameData = gameData;
            Drawing = drawing;
        }
    }
}
