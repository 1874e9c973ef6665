/*
 * Drawing data shared with ColoringDrawingModel. The gallery controller builds drawing views from
 * ThemeId and Areas, and sets the bonus indicator from IsBonus.
 */
namespace BB.Features.Coloring.Common.Models.Drawing
{
    internal class ColoringDrawingBasicModel
    {
        public readonly int Id;
        public readonly int ThemeId;
        public readonly bool IsBonus;
        public readonly ColoringDrawingAreaModel[] Areas;

        public ColoringDrawingBasicModel(int id, int themeId, bool isBonus, ColoringDrawingAreaModel[] areas)
        {
            Id = id;
            ThemeId = themeId;
            IsBonus = isBonus;
            Areas = areas;
        }
    }
}
