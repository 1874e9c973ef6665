/*
 * Readonly trio of game data, drawing and mission. Its first two fields match
 * ColoringCloseDrawingModel, and the constructor only assigns.
 */
using BB.Features.Coloring.Common.Models.Drawing;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringSyncDrawingModel
    {
        public readonly ColoringGameDataModel GameData;
        public readonly ColoringDrawingModel Drawing;
        public readonly ColoringMissionModel Mission;

        public ColoringSyncDrawingModel(ColoringGameDataModel gameData, ColoringDrawingModel drawing, ColoringMissionModel mission)
        {
            GameData = gameData;
            Drawing = drawing;
            Mission = mission;
        }
    }
}
