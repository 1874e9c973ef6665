/*
 * Pack subtype with no members of its own. It differs from its base only by its type.
 */
namespace BB.Features.Coloring.Common.Models.Palette
{
    internal class ColoringPainterAlwaysAvailablePackModel : ColoringPainterPackModelBase
    {
        public ColoringPainterAlwaysAvailablePackModel(int id, string name, int columnsCount, ColoringPainterModelBase[] painters) : base(id, name, columnsCount, painters)
        {
        }
    }
}
