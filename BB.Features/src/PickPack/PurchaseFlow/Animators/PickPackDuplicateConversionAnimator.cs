/*
 * Plays the balance-gain animation for converting duplicates into balance. It creates a set of fly
 * views sized from the duplicate pack's Current value and a revealing pack view, then parents the
 * fly views under the pack view's conversion node. One sequence then shows the balance and the
 * pack, flies every view to the balance while the pack's progress resets, and finally hides and
 * detaches the pack. If either creation step is cancelled it returns early, disposing fly views
 * that already exist. GetRarityFlyAction builds the staggered flights and the counting balance
 * label, and GetRarityViewsDisposable undoes the parenting when the animation ends.
 */
namespace BB.Features.PickPack.PurchaseFlow.Animators
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Core.Utils;
    using global::BB.Assets;
    using global::BB.Features.PickPack.Communication.Models.Pack;
    using global::BB.Features.PickPack.Data;
    using global::BB.Features;
    using global::BB.Features.PickPack.Communication.Models;
    using global::BB.Features.PickPack.Factories;
    using global::BB.Features.PickPack.Views;
    using global::BB.Features.PickPack.Views.Packs;
    using global::BB.Features.Utils;
    using global::BB.MonosyneExt.Actions;
    using global::BB.MonosyneExt.Utils;
    using Monosyne;
    using Monosyne.Actions;
    using Parallel = Monosyne.Actions.Parallel;
    using Monosyne.Actions.Interval;
    using Monosyne.Utils;
    using Monosyne.Utils.Tweeners;

    internal class PickPackDuplicateConversionAnimator : IPickPackDuplicateConversionAnimator
    {
        private readonly IPickPackDataContext _context;
        private readonly IPickPackViewsFactory _viewsFactory;
        private readonly IPickPackRevealingPackViewFactory _revealingPackViewFactory;

        public PickPackDuplicateConversionAnimator(
            IPickPackDataContext context,
            IPickPackViewsFactory viewsFactory,
            IPickPackRevealingPackViewFactory revealingPackViewFactory)
        {
            _context = context;
            _viewsFactory = viewsFactory;
            _revealingPackViewFactory = revealingPackViewFactory;
        }

        /// <summary>
        /// Both creation steps must finish before anything is shown. A cancelled step ends the
        /// method with no animation played and the balance left as it was.
        /// </summary>
        public async Task AnimateAsync(IMinigameView minigameView, DuplicatesPackModel duplicatePack, int balanceDiff, CancellationToken token)
        {
            var rarityFlyViewsOperation = await ViewsSetHelper.CreateAllOrDisposeAsync(
                () => _viewsFactory.CreateConversionRarityFlyAnimViewAsync(_context.ThemeName, token),
                duplicatePack.Current, token);

            if (rarityFlyViewsOperation.IsCancelled)
            {
                return;
            }

            var revealingPackViewOperation = await _revealingPackViewFactory.CreateForConversionAsync(minigameView, duplicatePack, token);
            // The fly views were already created at this point, so they are disposed here because
            // nothing else owns them yet.
            if (revealingPackViewOperation.IsCancelled)
            {
                rarityFlyViewsOperation.Result.Dispose();
                return;
            }

            var rarityFlyViewsSet = rarityFlyViewsOperation.Result;
            var revealingPackView = revealingPackViewOperation.Result;

            // Disposing this detaches every fly view from the pack's conversion node when the
            // block exits, whether the sequence completed, was cancelled or threw.
            using (GetRarityViewsDisposable(rarityFlyViewsSet, revealingPackView))
            {
                // The fly action is built before the sequence so its total duration can be handed
                // to the progress reset, which then drains the pack over exactly the same time as
                // the flights.
                var rarityFlyAction = GetRarityFlyAction(minigameView, rarityFlyViewsSet.Views, balanceDiff);

                await ActionUtils.StartActionAsync(
                    new Sequence(
                        new FuncAction(() => minigameView.Balance.Show(), throwException: true),
                        revealingPackView.GetShowAction(),
                        new Parallel(
                            revealingPackView.GetProgressResetAction(0, rarityFlyAction.DurationInMilliseconds),
                            rarityFlyAction
                        ),
                        revealingPackView.GetHideAction(),
                        new FuncAction(() => revealingPackView.RemoveFromParent(), throwException: true)),
                    minigameView.FramePulse,
                    token);
            }
        }

        /// <summary>
        /// Starts each view's flight one RarityConvertDelayMs step after the previous one. Each
        /// flight moves the view's content linearly from its parent to the balance's update
        /// destination node while the view's own fly action plays, then runs the balance update
        /// action. Example: with a delay of 200 ms and three views, the flights start at 0, 200 and
        /// 400 ms.
        /// </summary>
        private AbstractIntervalAction GetRarityFlyAction(
            IMinigameView minigameView, IReadOnlyList<IRarityFlyAnimView> views, int balanceDiff)
        {
            var duration = _context.Config.RarityConvertDelayMs;
            // The context balance already includes balanceDiff, so the counter starts from the
            // earlier value. Example: a balance of 1500 and a diff of 300 count up from 1200 to
            // 1500.
            var startBalance = _context.Balance - balanceDiff;

            var rarityFlyActions = new List<AbstractIntervalAction>();
            int delay = 0;
            foreach (var rarityView in views)
            {
                rarityFlyActions.Add(new SequenceInterval(
                    new EmptyIntervalAction(delay),
                    new ParallelInterval(
                        new MoveFromToObjectAction(rarityView.Content, rarityView.Content.Parent,
                                minigameView.Balance.BalanceUpdateDestinationNode)
                            .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                            .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                            .WithDuration(rarityView.FlyDurationMs),
                        rarityView.GetFlyAction()),
                    minigameView.Balance.GetUpdateAction()));

                delay += duration;
            }

            // The counter waits one delay step and then lasts the final flight's duration minus
            // that step, so it ends together with the final flight. Example: if the last sequence
            // lasts 1400 ms and the step is 200 ms, counting runs from 200 to 1400 ms. The
            // recompleted action follows it.
            rarityFlyActions.Add(new SequenceInterval(
                new EmptyIntervalAction(duration),
                new AnimateTextLabelIntValueAction(
                    minigameView.Balance.BalanceText,
                    startBalance,
                    _context.Balance,
                    rarityFlyActions.Last().DurationInMilliseconds - duration,
                    MathHelper.LinearIntInterpolationDelegate,
                    format: "n0"),
                minigameView.Balance.GetRecompletedAction()));

            return new ParallelInterval(rarityFlyActions);
        }

        /// <summary>
        /// Adds each view to the pack's conversion node and records a matching RemoveChild, so one
        /// Dispose call detaches all of them.
        /// </summary>
        private static CompositeDisposable GetRarityViewsDisposable(
            ViewsSet<IRarityFlyAnimView> viewsSet, IPackViewBase packView)
        {
            var disposables = new List<System.IDisposable>();
            foreach (var view in viewsSet.Views)
            {
                packView.RarityConversionNode.AddChild(view);
                disposables.Add(new DisposableSource(() => packView.RarityConversionNode.RemoveChild(view)));
            }

            return new CompositeDisposable(disposables.ToArray());
        }
    }
}
