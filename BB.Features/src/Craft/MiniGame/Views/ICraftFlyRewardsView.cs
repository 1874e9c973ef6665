/*
 * A fly-rewards view with a settable position. It hands out its fly animation as an action for the
 * caller to run.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;

namespace BB.Features.Craft.MiniGame.Views
{
    internal interface ICraftFlyRewardsView : IContentView, IDisposableOwner
    {
        Vector2D Position { get; set; }

        AbstractAction GetFlyAction();
    }
}
