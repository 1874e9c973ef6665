/*
 * Pattern painter identified by a pack key and a painter key. The base constructor fixes its Type
 * to Pattern.
 */
namespace BB.Features.Coloring.Common.Models.Palette
{
    internal class ColoringPainterPatternModel : ColoringPainterModelBase
    {
        public readonly string PackKey;
        public readonly string PainterKey;

        public ColoringPainterPatternModel(int id, string packKey, string painterKey) : base(id, ColoringPainterType.Pattern)
        {
            PackKey = packKey;
            PainterKey = painterKey;
        }
    }
}
