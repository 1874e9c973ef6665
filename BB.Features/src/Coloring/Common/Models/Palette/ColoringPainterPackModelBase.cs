/*
 * Base for palette packs with id, name, column count and painters. ColumnsCount is stored without
 * a check, so zero or negative values pass through unchanged.
 */
namespace BB.Features.Coloring.Common.Models.Palette
{
    internal abstract class ColoringPainterPackModelBase
    {
        public readonly int Id;
        public readonly string Name;
        public readonly int ColumnsCount;
        public readonly ColoringPainterModelBase[] Painters;

        protected ColoringPainterPackModelBase(int id, string name, int columnsCount, ColoringPainterModelBase[] painters)
        {
            Id = id;
            Name = name;
            Painters = painters;
            ColumnsCount = columnsCount;
        }
    }
}
