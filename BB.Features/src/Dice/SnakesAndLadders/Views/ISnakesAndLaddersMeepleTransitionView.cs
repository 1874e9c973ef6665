/*
 * Gives a container node where the meeple is placed, plus separate actions to start and to finish
 * the transition.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.SnakesAndLadders.Views
{
    internal interface ISnakesAndLaddersMeepleTransitionView : IContentView, IDisposableOwner
    {
        ContainerNode MeeplePlaceholder { get; }
        AbstractAction GetStartTransitionAction();
        AbstractAction GetFinishTransitionAction();
    }
}
