/*
 * Plays the leaderboard class-change animation: it loads a popup and a tier icon, places the icon
 * inside the popup's fly-to node at a given start point, and animates it flying to that node's
 * origin. AnimateAsync loads both resources in one combined call and stops early if that load is
 * cancelled. It then sets up the icon, adds the popup to the canvas and runs AnimateInternalAsync.
 * AnimateInternalAsync runs the popup and icon intro together, then runs the popup's "anim" state
 * alongside the icon's flight and end. The popup is removed from the canvas and disposed after the
 * animation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Utils;

#nullable enable

namespace BB.Features.Chef.Popup.Leaderboard
{
    //Shows the animation of moving a leaderboard class token. The animation shows that the user has moved up one leaderboard class.
    internal class ChefLeaderBoardChangeClassAnimator : IChefLeaderBoardChangeClassAnimator
    {
        /// <summary>
        /// The session supplies the user's tier id for the icon and the id used to resolve both
        /// resource paths.
        /// </summary>
        private readonly ChefSession _chefSession;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;

        public ChefLeaderBoardChangeClassAnimator
        (
            ChefSession chefSession,
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver chefResourcesPathResolver
        )
        {
            _chefSession = chefSession;
            _createResourceCommand = createResourceCommand;
            _chefResourcesPathResolver = chefResourcesPathResolver;
        }

        //Returns false if cancelled
        public async Task<bool> AnimateAsync
        (
            ContainerNode canvas,
            Vector2D startAnimationPosition,
            CancellationToken token
        )
        {
            OperationResult<(ChefLeaderBoardClassChangePopup, ChefLeaderBoardTierIconView)> createResult = await TransactionsFacade.CreateAllOrDisposeAsync
            (
                () => CreatePopupAsync(token),
                () => CreateTierIconViewAsync(token),
                token
            );

            if (createResult.IsCancelled) return false;

            (ChefLeaderBoardClassChangePopup popupView, ChefLeaderBoardTierIconView tierIconView) = createResult.Result;

            // The icon is parented to FlyToNode before positioning, so the local position set in
            // AnimateInternalAsync is measured from that node.
            popupView.FlyToNode.AddChild(tierIconView);
            tierIconView.Setup(_chefSession.UserTier.Id);

            // The using block removes the popup from the canvas as soon as the animation await
            // ends, even if it throws. Disposal of the popup follows only on the normal path.
            using (DisplayViewOnCanvas(popupView, canvas))
                await AnimateInternalAsync(popupView, tierIconView, startAnimationPosition).WithFastCancellationSafe(token);

            popupView.Dispose();

            return true;
        }

        private async Task AnimateInternalAsync
        (
            ChefLeaderBoardClassChangePopup popupView,
            ChefLeaderBoardTierIconView tierIconView,
            Vector2D startAnimationPosition
        )
        {
            // The start point arrives in world coordinates and is converted into FlyToNode's local
            // space, so the later move to Vector2D.Zero ends exactly on FlyToNode.
            tierIconView.Content.TransformModel.Position = popupView.FlyToNode.CalculateWorldToLocal(startAnimationPosition);

            // The popup's "show" state and the icon's start animation run in parallel. The flight
            // waits until both have finished.
            await Task.WhenAll(popupView.ShowAsync(), tierIconView.StartAsync());

            await Task.WhenAll(popupView.AnimateAsync(), AnimateTierIconAsync(tierIconView));
        }

        /// <summary>
        /// The caller owns the returned disposable, and disposing it undoes the AddChild.
        /// </summary>
        private IDisposable DisplayViewOnCanvas(IContentView popupView, ContainerNode canvas)
        {
            canvas.AddChild(popupView);
            return new DisposableSource(() => canvas.RemoveChild(popupView));
        }

        /// <summary>
        /// EndAsync starts only after both the movement and the icon's own fly animation are done.
        /// </summary>
        private async Task AnimateTierIconAsync(ChefLeaderBoardTierIconView tierIconView)
        {
            await AnimateFlyAsync(tierIconView);
            await tierIconView.EndAsync();
        }

        private Task AnimateFlyAsync(ChefLeaderBoardTierIconView tierIconView)
        {
            ContainerNode node = tierIconView.Content;

            // The move tween and tierIconView.FlyAsync share FlyDuration and start together, so
            // the two should finish at about the same time.
            Task moveToCenterAnimation = ActionHelpers
                .GetMoveAction(node, node.TransformModel.Position, Vector2D.Zero, tierIconView.FlyDuration)
                .StartActionAsync(node.GetFramePulse());

            return Task.WhenAll(tierIconView.FlyAsync(), moveToCenterAnimation);
        }

        /// <summary>
        /// Both views load from paths keyed by the session id with high download priority, and the
        /// load stops through the same token.
        /// </summary>
        private Task<OperationResult<ChefLeaderBoardClassChangePopup>> CreatePopupAsync(CancellationToken token) => _createResourceCommand.ExecuteAsync<ChefLeaderBoardClassChangePopup>(
            _chefResourcesPathResolver.GetLeaderBoardClassChangePopupPath(_chefSession.Id),
            DownloadSettings.WithHighPriority,
            token
        );

        private Task<OperationResult<ChefLeaderBoardTierIconView>> CreateTierIconViewAsync(CancellationToken token) => _createResourceCommand.ExecuteAsync<ChefLeaderBoardTierIconView>(
            _chefResourcesPathResolver.GetLeaderBoardClassChangeTierIconPath(_chefSession.Id), 
            DownloadSettings.WithHighPriority,
            token
        );
    }
}
