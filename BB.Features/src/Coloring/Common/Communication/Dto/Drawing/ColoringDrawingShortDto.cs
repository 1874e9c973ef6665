/*
 * Base drawing record holding the id, theme id, bonus flag and painted areas; ColoringDrawingDto
 * extends it.
 */
namespace BB.Features.Coloring.Common.Communication.Dto.Drawing
{
    internal class ColoringDrawingShortDto
    {
        public int id;

        public int themeId;

        public bool isBonus;

        public ColoringDrawingAreaDto[] areas;
    }
}
