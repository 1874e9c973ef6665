/*
 * Filled payline cell view with the same single CellSize member as the empty cell view.
 */
using BB.Assets;
using Monosyne;

namespace BB.Slots.Common.Views.Paytable
{
    public interface IPaylineCellFilledView : IContentView
    {
        Size CellSize { get; }
    }
}
