/*
 * Shared base for painters. The id is looked up within its type, since ColoringPaintersMapModel
 * keeps one table per type.
 */
namespace BB.Features.Coloring.Common.Models.Palette
{
    internal abstract class ColoringPainterModelBase
    {
        public readonly int Id;
        public readonly ColoringPainterType Type;

        protected ColoringPainterModelBase(int id, ColoringPainterType type)
        {
            Id = id;
            Type = type;
        }
    }
}
