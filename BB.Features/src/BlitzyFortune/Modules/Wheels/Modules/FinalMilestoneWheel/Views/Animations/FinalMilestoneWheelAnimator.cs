/*
 * Flies a set of credit item views from a start node on the summary banner to the daily credits
 * widget node. Both nodes and the fly items are placed under the banner's content for the duration
 * of the flight, and the disposables undo this when the method exits. The first item plays its
 * show animation and the rest are then set shown at once, after which items fly one by one along
 * curved paths and vanish with sparkles, while the banner's particles animation plays alongside.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Animations
{
    #region Internal
    
    internal class FinalMilestoneWheelAnimator : IFinalMilestoneWheelAnimator
    {
        public async Task PlayDailyCreditsFlyingAnimationAsync(List<IFlyItemView> flyItems, FlyItemsConfig flyItemsConfig, IFinalMilestoneSummaryBannerView summaryBannerView, AbstractNode fromNode, AbstractNode toNode, CancellationToken token)
        {
            // The early return is needed because GetShowFlyItemsAction reads flyItems[0].
            if (!flyItems.Any())
                return;

            // The using declarations restore the nodes and remove the fly items when the method
            // exits, whether it completes, is cancelled or throws. They dispose in reverse: fly
            // items go first, then the widget node, then the start node.
            using var flyCanvasDisposable = fromNode.SwapParentSavingPosition(summaryBannerView.Content);
            using var dailyCreditsWidgetDisposable = toNode.SwapParentSavingPosition(summaryBannerView.Content);
            // Items are placed after both nodes have moved, so the start position they copy
            // belongs to the same parent as the items.
            using var addingFlyItemsDisposable = AddFlyItemsToFlyCanvas(flyItems, summaryBannerView.Content, fromNode);

            // The particles run in parallel with the whole show then fly sequence, so the await
            // ends when the longer of the two finishes.
            await ActionUtils.StartActionAsync(new Parallel(new Sequence(GetShowFlyItemsAction(flyItems), GetFlyAction(flyItems, flyItemsConfig, fromNode, toNode)), summaryBannerView.GetDailyCreditsParticlesAnimation()),
                summaryBannerView.Content.GetFramePulse(), token);

            #region Local Functions

            static AbstractAction GetShowFlyItemsAction(List<IFlyItemView> flyItems)
            {
                // Every item starts at the same position, so they overlap; only the first plays
                // its show animation and the rest are set shown once it ends.
                return new Sequence(flyItems[0].GetShowAction(), new FuncAction(() =>
                {
                    for (var i = 1; i < flyItems.Count; i++)
                    {
                        flyItems[i].SetShownState();
                    }
                }));
            }

            static IDisposable AddFlyItemsToFlyCanvas(List<IFlyItemView> flyItems, ContainerNode flyCanvas, AbstractNode fromNode)
            {
                flyItems.ForEach(x => AddFlyItemToFlyCanvas(x, flyCanvas, fromNode));

                return new DisposableSource(() => flyItems.ForEach(x => RemoveFlyItemFromFlyCanvas(x, flyCanvas)));
            }

            static void AddFlyItemToFlyCanvas(IFlyItemView flyItemView, ContainerNode flyCanvas, AbstractNode fromNode)
            {
                // Added last, so the items are drawn above the banner's other children.
                flyCanvas.AddChildAsLast(flyItemView.Content);
                flyItemView.Content.TransformModel.Position = fromNode.TransformModel.Position;
            }

            static void RemoveFlyItemFromFlyCanvas(IFlyItemView flyItemView, ContainerNode flyCanvas)
            {
                flyCanvas.RemoveChild(flyItemView.Content);
            }

            static AbstractAction GetFlyAction(List<IFlyItemView> flyItems, FlyItemsConfig flyItemsConfig, AbstractNode fromNode, AbstractNode toNode)
            {
                var flyItemsActions = new List<AbstractAction>();
                var delayMilliseconds = 0;

                // Walking backwards gives the last item no delay and the first the longest. With
                // three items and a delay of 100 ms: item 2 at 0, item 1 at 100, item 0 at 200.
                for (var i = flyItems.Count - 1; i > -1; i--)
                {
                    flyItemsActions.Add(GetFlyItemFlyAction(flyItems[i], flyItemsConfig.FlyItemFlyDurationMs, fromNode, toNode, delayMilliseconds));
                    delayMilliseconds += flyItemsConfig.DelayBetweenFlyItemsMs;
                }

                return new Parallel(flyItemsActions);
            }

            static AbstractAction GetFlyItemFlyAction(IFlyItemView flyingItem, int flyDuration, AbstractNode fromNode, AbstractNode toNode, int delayMilliseconds)
            {
                // Each item waits out its delay, flies, then hides with sparkles, so items
                // disappear one by one as they arrive.
                return new Sequence(
                    new EmptyIntervalAction(delayMilliseconds),
                    GetFlightByBezierAction(flyingItem, flyDuration, fromNode, toNode),
                    flyingItem.GetHideWithSparklesAction()
                );
            }

            static AbstractAction GetFlightByBezierAction(IFlyItemView flyingItem, int flyDuration, AbstractNode fromNode, AbstractNode toNode)
            {
                // Positions are read when the action is built, after reparenting, and later
                // movement of either node does not change the path.
                var fromPosition = fromNode.TransformModel.Position;
                var toPosition = toNode.TransformModel.Position;

                return new QuadraticBezierMoveAction(flyingItem.Content, flyDuration, fromPosition, CalculateMiddlePosition(fromPosition, toPosition), toPosition);
            }

            // The control point is the midpoint pushed sideways by a quarter of the flight length.
            // From (0,0) to (100,0): direction (1,0), perpendicular (0,-1), length 100, giving
            // (50,0) + (0,-25) = (50,-25).
            static Vector2D CalculateMiddlePosition(Vector2D fromPosition, Vector2D toPosition)
            {
                var perpendicular = Perpendicular();
                var flyLength = (fromPosition - toPosition).Length();

                return (fromPosition + toPosition) * 0.5f + perpendicular * (flyLength / 4);

                #region Local Functions

                Vector2D Perpendicular()
                {
                    var normalizedDifference = (toPosition - fromPosition).Normalized();
                    // Rotating the unit direction a quarter turn makes the curve bow to the same
                    // side relative to the direction of flight on every flight.
                    return new Vector2D(normalizedDifference.Y, -normalizedDifference.X);
                }

                #endregion
            }

            #endregion
        }
    }
    
    #endregion
}
