/*
 * Flying reward view with a settable position and a rewards component. It returns show and hide
 * actions for the caller instead of running them itself.
 */
namespace BB.Features.Craft.MiniGame.Views
{
    using BB.Assets;
    using BB.Features.Views.Components;
    using Monosyne;
    using Monosyne.Actions;
    using Monosyne.Scene.V3;

    internal interface ICraftFlyRewardView : IContentView
    {
        IRewardsComponent RewardsComponent { get; }
        Vector2D Position { get; set; }

        AbstractAction GetShowAction();
        AbstractAction GetHideAction();
    }
}
