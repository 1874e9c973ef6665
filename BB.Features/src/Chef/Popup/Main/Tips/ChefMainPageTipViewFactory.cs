/*
 * Builds the tip view that matches a tip model's type. It loads the view as a remote resource at a
 * path built from the chef session id and the tip type, then fills it with the model's data. Every
 * path goes through CreateTipAsync, which yields no view when the load is cancelled or the token
 * fires after loading. Each typed creator then configures the view only when the result reports
 * IsCompleted.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Features.Chef.Popup.Main.Tips
{
    internal class ChefMainPageTipViewFactory : IChefMainPageTipViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;

        public ChefMainPageTipViewFactory(ICreateResourceCommand createResourceCommand, ChefSession chefSession, IChefResourcesPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _chefSession = chefSession;
            _pathResolver = pathResolver;
        }

        /// <summary>
        /// Each case casts the model to the class tied to its Type, so a model whose Type and class
        /// disagree throws InvalidCastException.
        /// </summary>
        public Task<IOperationResult<IChefMainPageTipView>> CreateAsync(ChefTipBaseModel tipModel, CancellationToken token)
        {
            switch (tipModel.Type)
            {
                case ChefMainPageTipType.MidTierGift:
                    return CreateMidTierGiftTipViewAsync((ChefTipTierProgressModel)tipModel, token);
                case ChefMainPageTipType.TierLevelUp:
                    return CreateTierLevelUpTipViewAsync((ChefTipTierProgressModel)tipModel, token);
                case ChefMainPageTipType.LeaderBoardFriend:
                    return CreateLeaderBoardFriendTipViewAsync((ChefTipLeaderBoardFriendModel)tipModel, token);
                case ChefMainPageTipType.LeaderBoardClosestFriend:
                    return CreateLeaderBoardClosestFriendTipViewAsync((ChefTipLeaderBoardClosestFriendModel)tipModel, token);
            }

            // For a type not listed above, the result is a new OperationResult with no view and no
            // load is attempted.
            return Task.FromResult<IOperationResult<IChefMainPageTipView>>(new OperationResult<IChefMainPageTipView>());
        }

        private async Task<IOperationResult<IChefMainPageTipView>> CreateMidTierGiftTipViewAsync(ChefTipTierProgressModel tipModel, CancellationToken token)
        {
            var result = await CreateTipAsync<ChefMainPageTipView>(ChefMainPageTipType.MidTierGift, token);
            // Configuration is skipped on any result that is not completed, and that result is
            // passed back to the caller unchanged.
            if (result.IsCompleted)
            {
                result.Result.WithProgress(tipModel.StartFrom, tipModel.Percent, tipModel.PointsToTarget);
            }
            return result;
        }

        private async Task<IOperationResult<IChefMainPageTipView>> CreateTierLevelUpTipViewAsync(ChefTipTierProgressModel tipModel, CancellationToken token)
        {
            var result = await CreateTipAsync<ChefMainPageTipWithTierView>(ChefMainPageTipType.TierLevelUp, token);
            if (result.IsCompleted)
            {
                // The tier art shows the next tier: a user in tier 3 gets state "type_4".
                // WithTierId returns the derived view, so WithProgress can follow in the same
                // chain.
                result.Result.WithTierId(_chefSession.UserTier.Id + 1)
                    .WithProgress(tipModel.StartFrom, tipModel.Percent, tipModel.PointsToTarget);
            }
            return result;
        }

        private async Task<IOperationResult<IChefMainPageTipView>> CreateLeaderBoardClosestFriendTipViewAsync(
            ChefTipLeaderBoardClosestFriendModel tipModel, CancellationToken token)
        {
            var result = await CreateTipAsync<ChefMainPageLeaderBoardClosestFriendTipView>(
                ChefMainPageTipType.LeaderBoardClosestFriend, token);

            if (result.IsCompleted)
            {
                ChefMainPageLeaderBoardClosestFriendTipView view = result.Result;
                view.SetFriendName(tipModel.FriendName);
                view.SetChefPoints(tipModel.ChefPoints);
            }

            return result;
        }

        private async Task<IOperationResult<IChefMainPageTipView>> CreateLeaderBoardFriendTipViewAsync(
            ChefTipLeaderBoardFriendModel tipModel, CancellationToken token)
        {
            var result = await CreateTipAsync<ChefMainPageLeaderBoardFriendTipView>(
                ChefMainPageTipType.LeaderBoardFriend, token);

            if (result.IsCompleted)
            {
                result.Result.SetFriendName(tipModel.FriendName);
            }

            return result;
        }

        private async Task<IOperationResult<T>> CreateTipAsync<T>(ChefMainPageTipType type, CancellationToken token) 
            where T : IChefMainPageTipView
        {
            // The resource path depends on the tip type, so each tip type loads its own resource.
            var resourceResult = await _createResourceCommand.ExecuteAsync<T>(
                        _pathResolver.GetMainPageTipPath(_chefSession.Id, type),
                        DownloadSettings.Default, token);
                    
            if (resourceResult.IsCancelled)
            {
                return new OperationResult<T>();
            }

            // A view that finished loading after the token fired is disposed here, because the
            // caller gets an empty result and would never release it.
            if (token.IsCancellationRequested)
            {
                resourceResult.Result?.Dispose();
                return new OperationResult<T>();
            }

            // Returned as is, so a failed but uncancelled load keeps its state for the caller's
            // IsCompleted and IsCancelled checks.
            return resourceResult;
        }
    }
}
