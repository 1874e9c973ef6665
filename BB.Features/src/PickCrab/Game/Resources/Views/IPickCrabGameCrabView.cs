/*
 * Crab visual contract: show-rewards, hide-rewards, shuffle and teaser animations come back as
 * actions, plus SetDefault.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.PickCrab.Game.Resources.Views
{
    internal interface IPickCrabGameCrabView : IContentView, IDisposableOwner
    {
        AbstractAction GetShowRewardsAction();
        
        AbstractAction GetHideRewardsAction();

        AbstractAction GetShuffleAction();

        AbstractAction GetShowTeaserAction();

        void SetDefault();
    }
}
