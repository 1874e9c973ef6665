/*
 * Plays the meter's animations. Collected items fly to the progress bar using pooled views and
 * fly/reached sounds. Stacked nodes collapse or expand from a CollapseInfo map. Tier-up sequences
 * run in default, mobile and mobile-minimized variants. The regular and super-symbol item flights
 * share one private routine, which picks the pool and sound player by modifier. Dispose releases
 * the view pools.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Bingo.Common.Actions;
    using BB.Bingo.Common.Pools;
    using BB.Bingo.Common.Sounds;
    using BB.Bingo.Common.Views;
    using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
    using BB.Bingo.Room.Common.Mods;
    using BB.Bingo.Room.Common.Mods.Factories;
    using BB.MonosyneExt.Utils;

    using Core;

    using Monosyne;
    using Monosyne.Actions.Interval;
    using Monosyne.Scene.V3;

    internal class DaubOMeterAnimator : IDaubOMeterAnimator
    {
        private readonly IBingoSoundPlayer _daubOMeterSoundPlayer;
        private readonly IBingoSoundPlayer _daubOMeterSuperSymbolSoundPlayer;
        /// <summary>
        /// Holds one view pool per modifier, filled through the cell mods factory's
        /// GetHideViewAsync and released in Dispose.
        /// </summary>
        private readonly ObjectPoolsContainer<IPlayableContentView, BingoModifiers> _roomModsViewPoolProvider;

        public DaubOMeterAnimator(ICellModsViewFactory cellModsFactory, IFeatureModsSoundPlayerProvider modSoundPlayerProvider)
        {
            _daubOMeterSoundPlayer = modSoundPlayerProvider.Provide(BingoModifiers.DaubOMeter);
            _daubOMeterSuperSymbolSoundPlayer = modSoundPlayerProvider.Provide(BingoModifiers.DaubOMeterSuper);
            _roomModsViewPoolProvider = new ObjectPoolsContainer<IPlayableContentView, BingoModifiers>(cellModsFactory.GetHideViewAsync);
        }

        public Task PlayMoveItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode parentView, CancellationToken token)
        {
            return PlayMoveItemToProgressBarAnimationAsync(fromPoint, toPoint, parentView, BingoModifiers.DaubOMeter, _daubOMeterSoundPlayer, token);
        }

        public Task PlayMoveSuperSymbolItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode parentView, CancellationToken token)
        {
            return PlayMoveItemToProgressBarAnimationAsync(fromPoint, toPoint, parentView, BingoModifiers.DaubOMeterSuper, _daubOMeterSuperSymbolSoundPlayer, token);
        }

        /// <summary>
        /// Takes a view from the modifier's pool and moves it from fromPoint to toPoint in
        /// parentView's space, with the fly sound playing during the flight. If taking the view is
        /// cancelled, nothing plays and nothing is returned to the pool.
        /// </summary>
        private async Task PlayMoveItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode parentView, BingoModifiers mod,
            IBingoSoundPlayer soundPlayer, CancellationToken token)
        {
            ObjectPoolAsync<IPlayableContentView> pool = _roomModsViewPoolProvider.GetViewsPool(mod);
            OperationResult<IPlayableContentView> result = await pool.TakeOneAsync(token);

            if (result.IsCancelled)
            {
                return;
            }

            IPlayableContentView view = result.Result;

            MovementParams moveParams = DaubOMeterAnimationUtils.GetCollectItemMoveParams(fromPoint, toPoint, parentView);
            var moveAction = new DaubIMeterItemCollectMoveAction(parentView, view, new[] { moveParams });

            soundPlayer.PlaySound(DaubOMeterConstants.FlySoundId, false, false, false);
            await moveAction.StartActionAsync(parentView.GetFramePulse(), token);
            // The fly sound stops as soon as the movement task ends, before the cancellation
            // check.
            soundPlayer.StopSound(DaubOMeterConstants.FlySoundId);

            if (token.IsCancellationRequested)
            {
                // A cancelled flight disposes the view instead of returning it, so it is not
                // handed out again, and the reached sound is skipped.
                view.Dispose();
                return;
            }

            pool.Return(view);
            soundPlayer.PlaySound(DaubOMeterConstants.ReachedSoundId, false, false, false);
        }

        /// <summary>
        /// Moves every node from its from-position to its to-position together. Each world position
        /// is converted into the node's own parent space, so nodes under different parents still
        /// land on the shared world coordinates. The moves run as one ParallelInterval, with no
        /// cancellation.
        /// </summary>
        public Task PlayClaspAnimationAsync(Dictionary<AbstractNode, CollapseInfo> claspMap, int durationMs, IFramePulse framePulse)
        {
            var intervalActions = new List<AbstractIntervalAction>();
            foreach (KeyValuePair<AbstractNode, CollapseInfo> keyValuePair in claspMap)
            {
                AbstractNode node = keyValuePair.Key;
                CollapseInfo claspInfo = keyValuePair.Value;
                AbstractIntervalAction moveAction = node.GetMoveAction(node.Parent.CalculateWorldToLocal(claspInfo.FromWorldPosition), node.Parent.CalculateWorldToLocal(claspInfo.ToWorldPosition), durationMs);
                intervalActions.Add(moveAction);
            }

            ParallelInterval parallelInterval = new ParallelInterval(intervalActions);
            return parallelInterval.StartActionAsync(framePulse);
        }

        /// <summary>
        /// Reverses the clasp: each node goes from its to-position back to its from-position. Each
        /// move is started on its own, and the result completes when all of them finish.
        /// </summary>
        public Task PlayUnclaspAnimationAsync(Dictionary<AbstractNode, CollapseInfo> claspMap, int durationMs, IFramePulse framePulse)
        {
            var tasks = new List<Task>();
            foreach (KeyValuePair<AbstractNode, CollapseInfo> keyValuePair in claspMap)
            {
                AbstractNode node = keyValuePair.Key;
                CollapseInfo claspInfo = keyValuePair.Value;
                AbstractIntervalAction moveAction = node.GetMoveAction(node.Parent.CalculateWorldToLocal(claspInfo.ToWorldPosition), node.Parent.CalculateWorldToLocal(claspInfo.FromWorldPosition), durationMs);
                tasks.Add(moveAction.StartActionAsync(framePulse));
            }

            return Task.WhenAll(tasks);
        }

        /// <summary>
        /// Hides the marker, plays the win-tier animation, and clears progress to 0. It then
        /// restyles for the new tier, collapses the marker, shows it with animation, and rotates
        /// the arrow. The color style is clamped to MaxTier, so toTier 7 gives style 5, while the
        /// arrow gets the unclamped tiers.
        /// </summary>
        public async Task PlayDefaultUpdateTierAnimationAsync(IDaubOMeterProgressView progressView, int fromTier, int toTier)
        {
            int tierToUpdate = Math.Min(DaubOMeterConstants.MaxTier, toTier);
            progressView.ProgressMarker.Hide();
            await progressView.PlayWinTierAnimationAsync();
            progressView.SetProgress(0);
            progressView.ChangeColorStyleByTier(tierToUpdate);
            progressView.ProgressMarker.Collapsed();
            await progressView.ProgressMarker.ShowAnimated();
            await PlayRotationArrowToTierPointAsync(progressView, fromTier, toTier);
        }

        /// <summary>
        /// Compact variant: the marker's own win-tier animation replaces the bar animation, and the
        /// arrow is set directly instead of rotating. The win and next-tier sounds mark its start
        /// and end.
        /// </summary>
        public async Task PlayMobileUpdateTierAnimationMinimizedAsync(IDaubOMeterProgressView progressView, int fromTier, int toTier)
        {
            int tierToUpdate = Math.Min(DaubOMeterConstants.MaxTier, toTier);
            _daubOMeterSoundPlayer.PlaySound(DaubOMeterConstants.WinTierSoundId, false, false, false);
            await progressView.ProgressMarker.WintTierAnimated();
            progressView.SetProgress(0);
            progressView.ChangeColorStyleByTier(tierToUpdate);
            progressView.SetArrowToTierPoint(toTier);
            _daubOMeterSoundPlayer.PlaySound(DaubOMeterConstants.NextTierSoundId, false, false, false);
        }

        /// <summary>
        /// Same order as the default variant, except the marker is set to expanded and shown at
        /// once, without a collapse and animated show.
        /// </summary>
        public async Task PlayMobileUpdateTierAnimationAsync(IDaubOMeterProgressView progressView, int fromTier, int toTier)
        {
            int tierToUpdate = Math.Min(DaubOMeterConstants.MaxTier, toTier);
            progressView.ProgressMarker.Hide();
            await progressView.PlayWinTierAnimationAsync();
            progressView.SetProgress(0);
            progressView.ChangeColorStyleByTier(tierToUpdate);
            progressView.ProgressMarker.Expanded();

            await PlayRotationArrowToTierPointAsync(progressView, fromTier, toTier);
        }

        /// <summary>
        /// The next-tier sound starts together with the rotation, and the rotation's task is
        /// returned for the caller to await.
        /// </summary>
        public Task PlayRotationArrowToTierPointAsync(IDaubOMeterProgressView progressView, int fromTier, int toTier)
        {
            _daubOMeterSoundPlayer.PlaySound(DaubOMeterConstants.NextTierSoundId, false, false, false);
            return progressView.RotateArrowToTierPointAsync(fromTier, toTier);
        }

        public void Dispose()
        {
            _roomModsViewPoolProvider.Dispose();
        }
    }
}
