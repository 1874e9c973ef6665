/*
 * Provides a flying credit reward icon. Callers move it through Position, which writes the content
 * node's transform, and play it with GetFlyAction, an action that switches the "credit" state
 * holder to "anim" and completes when that state ends. Unlike the market-currency fly view, it
 * queues no return to a default state afterwards.
 */
using BB.Assets;
using BB.Features.SaveUpGame.Animations.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Craft.MiniGame.Views
{
    internal class CraftFlyRewardsView : UiControl, ICraftFlyRewardsView
    {
        private readonly IControlComponentHolder _animStates;

        public CraftFlyRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _animStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("credit");
        }

        public Vector2D Position
        {
            get => Content.TransformModel.Position;
            set => Content.TransformModel.Position = value;
        }

        public AbstractAction GetFlyAction()
            => StateUtils.ChangeStateAndWait(_animStates, "anim");
    }
}
