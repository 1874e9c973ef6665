/*
 * Badge shown on a widget decoration, driven by two state holders found by id. SetWidgetType gives
 * the badge the look of one of four widget kinds by switching to a state with that kind's
 * lowercase name. GetPlayAnimationAction returns an interval action that changes to the "play"
 * state and waits, so a caller can sequence it with other actions.
 */
namespace BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Views
{
    using BB.Assets;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Monosyne.Actions.Interval;
    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    public class BadgeView : UiControl, IBadgeView
    {
        private readonly IControlComponentHolder _animationStates;
        private readonly IControlComponentHolder _widgetStates;

        public BadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("animation_states");
            _widgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("widget_states");
        }

        /// <summary>
        /// A widget type outside these four cases leaves the widget states unchanged.
        /// </summary>
        public void SetWidgetType(WidgetsSupportingDecorations widgetType)
        {
            switch (widgetType)
            {
                case WidgetsSupportingDecorations.Boosts:
                {
                    _widgetStates.ToState("boosts");
                    break;
                }

                case WidgetsSupportingDecorations.Coins:
                {
                    _widgetStates.ToState("coins");
                    break;
                }

                case WidgetsSupportingDecorations.Credits:
                {
                    _widgetStates.ToState("credits");
                    break;
                }

                case WidgetsSupportingDecorations.Powerups:
                {
                    _widgetStates.ToState("powerups");
                    break;
                }
            }
        }

        public AbstractIntervalAction GetPlayAnimationAction()
        {
            return _animationStates.ChangeStateAndWait("play");
        }
    }
}
