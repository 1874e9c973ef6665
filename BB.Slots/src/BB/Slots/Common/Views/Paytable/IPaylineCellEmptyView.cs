/*
 * Empty payline cell view that reports its CellSize.
 */
using BB.Assets;
using Monosyne;

namespace BB.Slots.Common.Views.Paytable
{
    public interface IPaylineCellEmptyView : IContentView
    {
        Size CellSize { get; }
    }
}
