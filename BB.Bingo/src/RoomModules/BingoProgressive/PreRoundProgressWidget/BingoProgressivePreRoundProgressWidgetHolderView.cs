/*
 * Hosts a progress widget view inside the "bcs_progress_widget_ph" placeholder of its loaded
 * layout and passes every widget call to it unchanged. SetWidgetView must run first, because every
 * other method dereferences the stored widget, which is null until then. The widget's
 * UnwrappedManually event is raised again as the holder's own event.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    using Assets;
    using Monosyne;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Common.Models;
    using Milestone;
    using System.Threading;
    using System.Threading.Tasks;
    using System;
    using System.Collections.Generic;

    internal class BingoProgressivePreRoundProgressWidgetHolderView : UiControl,
        IBingoProgressivePreRoundProgressWidgetHolderView
    {
        /// <summary>
        /// The event starts with an empty handler, so the forwarding delegate can raise it when
        /// nothing is subscribed.
        /// </summary>
        public event Action UnwrappedManually = () => {};

        private readonly ContainerNode _widgetPlaceholder;
        private IBingoProgressivePreRoundProgressWidgetView _widget;

        public BingoProgressivePreRoundProgressWidgetHolderView(ContainerNode rootNode,
                                                                Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The placeholder lookup result is used in SetWidgetView without a check, so the
            // layout must contain that id.
            _widgetPlaceholder = _rootNode.FindById<ContainerNode>("bcs_progress_widget_ph");
        }

        public void SetWidgetView(IBingoProgressivePreRoundProgressWidgetView view)
        {
            _widget = view;
            _widgetPlaceholder.AddChild(_widget);
            // Each call adds the view to the placeholder and subscribes a new anonymous handler;
            // no earlier widget is removed or unsubscribed.
            _widget.UnwrappedManually += delegate { UnwrappedManually(); };
        }

        /// <summary>
        /// From here on each method is a one-line pass-through; the holder adds no state or checks
        /// of its own.
        /// </summary>
        public void SetMilestoneViews(IReadOnlyCollection<IMilestoneProgressView> views)
        {
            _widget.SetMilestoneViews(views);
        }

        public void SetProgress(ProgressModel progress, BingoProgressiveMilestoneModel currentMilestone)
        {
            _widget.SetProgress(progress, currentMilestone);
        }

        public Task WaitForAutoCollapseAsync(CancellationToken token)
        {
            // The widget's task is returned directly, so its completion and cancellation are
            // exactly the widget's.
            return _widget.WaitForAutoCollapseAsync(token);
        }

        public Task ShowExpandedWithAutoScrollAsync()
        {
            return _widget.ShowExpandedWithAutoScrollAsync();
        }

        public void SetJackpotAmount(long amount)
        {
            _widget.SetJackpotAmount(amount);
        }

        public void SetJackpotTooltipShowInMapCoefficient(float coefficient)
        {
            _widget.SetJackpotTooltipShowInMapCoefficient(coefficient);
        }

        public void SetAutoCollapseTimeout(int autoCollapseTimeoutMs)
        {
            // The timeout is in milliseconds, as is the scroll duration below; both are passed on
            // without conversion.
            _widget.SetAutoCollapseTimeout(autoCollapseTimeoutMs);
        }
        
        public void SetAutoScrollDuration(float autoScrollDurationMs)
        {
            _widget.SetAutoScrollDuration(autoScrollDurationMs);
        }

        public void HidePromoReward()
        {
            _widget.HidePromoReward();
        }

        public void SetRoadProgressView(IBingoProgressiveRoadProgressView roadProgressView)
        {
            _widget.SetRoadProgressView(roadProgressView);
        }

        public void SetMapDrawOrder(BingoProgressiveMapDrawOrderModel mapDrawOrder)
        {
            _widget.SetMapDrawOrder(mapDrawOrder);
        }

        public void SetMilestoneSectionViews(IReadOnlyCollection<IBingoProgressiveMapSectionView> sections)
        {
            _widget.SetMilestoneSectionViews(sections);
        }

        public void SetMilestoneCharacterView(IMilestoneProgressCharacterView characterView)
        {
            _widget.SetMilestoneCharacterView(characterView);
        }

        public void SetMilestoneExpandedViews(IReadOnlyCollection<IMilestoneExpandedProgressView> expandedViews)
        {
            _widget.SetMilestoneExpandedViews(expandedViews);
        }
    }
}
