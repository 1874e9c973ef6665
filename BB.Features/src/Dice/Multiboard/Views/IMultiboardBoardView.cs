/*
 * Adds a gate placeholder container to the board view.
 */
using BB.Features.Dice.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Multiboard.Views
{
    internal interface IMultiboardBoardView : IBoardView
    {
        ContainerNode GatePlaceholder { get; }
    }
}
