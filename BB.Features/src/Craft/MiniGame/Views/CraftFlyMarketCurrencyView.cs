/*
 * Provides the market-currency symbol that flies across the craft screen. Callers read and set the
 * node's position directly. GetFlyAction builds an action sequence that plays the "anim" state to
 * its end and then returns to "default". FlyActionDurationMs exposes the length of "anim", so
 * callers can time other animations against the flight.
 */
using BB.Assets;
using BB.Features.SaveUpGame.Animations.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Craft.MiniGame.Views
{
    internal class CraftFlyMarketCurrencyView : UiControl, ICraftFlyMarketCurrencyView
    {
        private readonly IControlComponentHolder _animStates;
        
        public CraftFlyMarketCurrencyView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _animStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("event_symbol_states");
            // Measured once at construction from the "anim" state, so the value does not follow
            // later changes to that state.
            FlyActionDurationMs = StateUtils.FindStateDuration(_animStates, "anim");
            RewardsComponent = new RewardsComponent(rootNode);
        }
        
        public Vector2D Position
        {
            get => Content.TransformModel.Position;
            set => Content.TransformModel.Position = value;
        }
        
        public float FlyActionDurationMs { get; }

        public IRewardsComponent RewardsComponent { get; }

        public AbstractAction GetFlyAction()
            => new Sequence(
                StateUtils.ChangeStateAndWait(_animStates, "anim"),
                StateUtils.ChangeStateAndWait(_animStates, "default")
            );
    }
}
