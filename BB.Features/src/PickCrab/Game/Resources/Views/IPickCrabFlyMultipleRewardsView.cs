/*
 * Fly-out view for several rewards, with a settable position and a fly animation returned as an
 * action.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne;

namespace BB.Features.PickCrab.Game.Resources.Views
{
    internal interface IPickCrabFlyMultipleRewardsView : IContentView, IDisposableOwner
    {
        Vector2D Position { get; set; }

        AbstractAction GetFlyAction();
    }
}
