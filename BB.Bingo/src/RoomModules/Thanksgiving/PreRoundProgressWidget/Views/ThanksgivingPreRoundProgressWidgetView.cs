/*
 * Compact pre-round progress widget. It exposes the grand reward and milestones indicator
 * components built from its "grand_reward" and "progress_item" nodes. It also re-raises the unwrap
 * button's click as Clicked.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingPreRoundProgressWidgetView : UiControl,
        IThanksgivingPreRoundProgressWidgetView
    {
        private readonly AbstractButtonNode _unwrapButton;

        public event Action Clicked = () => { };

        public IThanksgivingProgressWidgetGrandRewardComponent ProgressWidgetGrandRewardComponent { get; }

        public IThanksgivingProgressWidgetMilestonesIndicatorComponent MilestonesIndicatorComponent
        {
            get;
        }

        public ThanksgivingPreRoundProgressWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _unwrapButton = _rootNode.FindById<AbstractButtonNode>("unwrap_btn");
            _unwrapButton.Clicked += () => Clicked();

            ProgressWidgetGrandRewardComponent = new ThanksgivingProgressWidgetGrandRewardComponent(_rootNode.FindById("grand_reward"));
            MilestonesIndicatorComponent = new ThanksgivingProgressWidgetMilestonesIndicatorComponent(_rootNode.FindById("progress_item"));

            // The maximize button starts hidden and disabled and stays so until the owner calls
            // both setters.
            SetMaximizeButtonEnabled(false);
            SetMaximizeButtonVisible(false);
        }

        /// <summary>
        /// Enabled state and visibility are set separately, so a visible button can still be
        /// disabled.
        /// </summary>
        public void SetMaximizeButtonEnabled(bool enabled)
        {
            _unwrapButton.Disabled = !enabled;
        }

        public void SetMaximizeButtonVisible(bool visible)
        {
            _unwrapButton.Hidden = !visible;
        }
    }
}
