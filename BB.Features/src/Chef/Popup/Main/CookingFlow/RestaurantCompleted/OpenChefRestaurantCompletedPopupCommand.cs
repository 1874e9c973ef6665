/*
 * Opens the restaurant completed popup from pending rewards. It takes the first credits reward
 * among chef-completion rewards, builds a RestaurantCompletedModel from it and downloads the popup
 * resource under a spinner. It then creates the popup controller, dispatches a ready event and
 * awaits the controller as a child of the parent. A failure at any of these steps yields
 * OperationResult.Cancelled. The file also holds the model, its view-model projection and the
 * singleton ready event.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted {
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Chef.Infrastructure;
    using BB.Features.Chef.Popup.Main.CookingFlow.Common;
    using BB.Features.Communication;
    using BB.Features.Feed.Model;
    using BB.Features.Models.Rewards;
    using BB.Features.Resources.Remote.Commands;
    using BB.Features.Rewards;
    using Core;
    using Monosyne;

    internal class OpenChefRestaurantCompletedPopupCommand : IOpenChefRestaurantCompletedPopupCommand
    {
        private readonly IChefRestaurantCompletedPopupControllerFactory _controllerFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        private readonly AuthenticatedSession _authenticatedSession;

        public OpenChefRestaurantCompletedPopupCommand(
            IChefRestaurantCompletedPopupControllerFactory controllerFactory,
            IRewardsManager rewardsManager,
            IOverlayFactory overlayFactory,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IChefResourcesPathResolver resourcesPathResolver,
            AuthenticatedSession authenticatedSession)
        {
            _controllerFactory = controllerFactory;
            _rewardsManager = rewardsManager;
            _overlayFactory = overlayFactory;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _resourcesPathResolver = resourcesPathResolver;
            _authenticatedSession = authenticatedSession;
        }

        public async Task<IOperationResult> ExecuteAsync(ControllerBase parentController, IViewContext viewContext)
        {
            // A deferred query: the filter runs only when TryCreateCompletedRestaurantModel
            // enumerates it, and enumeration stops at the first credits reward.
            var rewards = _rewardsManager.List().Where(r => r.IsAnyChefCompletion());

            RestaurantCompletedModel model;
            var isRestaurantModelCreated = TryCreateCompletedRestaurantModel(rewards, out model);
            // Short-circuits, so no download is attempted without a model. The parent's stop token
            // cancels the download.
            var isRestaurantCompletedPopupDownloaded = isRestaurantModelCreated && await TryDownloadPopupAsync(model, viewContext, parentController.StopToken);

            // Example: if the model is created but the download returns false, the result is
            // Cancelled and no controller is created.
            return isRestaurantModelCreated && isRestaurantCompletedPopupDownloaded
                ? await OpenPopupAsync(parentController, model, viewContext)
                : OperationResult.Cancelled;
        }

        private async Task<IOperationResult> OpenPopupAsync(
            ControllerBase parentController,
            RestaurantCompletedModel model,
            IViewContext viewContext)
        {
            var result = await _controllerFactory.CreateAsync(parentController, model);
            // If controller creation does not complete, no event is dispatched and Cancelled is
            // returned.
            if (result.IsCompleted)
            {
                var controller = result.Result;
                controller.SetViewContext(viewContext);

                // The ready event bubbles up before the controller is added, so listeners hear it
                // before the child controller is awaited.
                parentController.DispatchBubblingEvent(RestaurantCompletedPopupReadyEvent.Default);

                // The cast throws an InvalidCastException if the factory's controller does not
                // derive from ControllerWithResultBase<Unit>.
                return await parentController.AddControllerWithResultAsync((ControllerWithResultBase<Unit>)controller);
            }

            return OperationResult.Cancelled;
        }

        private async Task<bool> TryDownloadPopupAsync(RestaurantCompletedModel model, IViewContext viewContext, System.Threading.CancellationToken token)
        {
            // The spinner overlay is disposed when the download finishes or throws.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // The path is resolved from the model's chef id and turned into a content key, the
                // same keying the cooking downloader uses.
                var key = _resourcesPathResolver.GetRestaurantCompletedPopupPath(model.ChefId).GetContentNodeKey();
                return await _downloadRemoteResourceCommand.DownloadAsync(key, Resources.Remote.Models.DownloadSettings.WithHighPriority, token);
            }
        }

        private bool TryCreateCompletedRestaurantModel(IEnumerable<RewardModel> rewards, out RestaurantCompletedModel model)
        {
            // Non-credits completion rewards are skipped, and only the first credits reward is
            // used.
            foreach (var reward in rewards)
            {
                if (reward.Type == RewardType.Credits)
                {
                    // For a recompletion, the round is shown only above 1: round 1 gives showRound
                    // false, and round 3 gives showRound true with round 3. A first completion
                    // keeps the defaults of round 0 and showRound false.
                    model = reward.IsChefRecompletion() ?
                        new RestaurantCompletedModel(reward.Amount, reward.Options.ChefId, GetFeedpostModel(reward), isRecompletion: true, showRound: reward.Options.Recomplete.Round > 1, round: reward.Options.Recomplete.Round)
                        : new RestaurantCompletedModel(reward.Amount, reward.Options.ChefId, GetFeedpostModel(reward), isRecompletion: false);
                    return true;
                }
            }

            // With no credits reward, including an empty reward list, no model is built and
            // ExecuteAsync returns Cancelled.
            model = null;
            return false;
        }

        private FeedpostModel GetFeedpostModel(RewardModel rewardModel)
        {
            // When the session does not support sharing, the model gets FeedpostModel.Empty
            // instead of a feed post built from the reward's brag info.
            return _authenticatedSession.SupportsSharing ?
                Feedpost.FromBragInfo(rewardModel?.Options.Brag) : FeedpostModel.Empty;
        }
    }

    /// <summary>
    /// Immutable data built from a reward, with every field set once in the constructor.
    /// </summary>
    internal class RestaurantCompletedModel
    {
        public readonly long Reward;
        public readonly bool IsRecompletion;
        public readonly bool ShowRound;
        public readonly int Round;
        public readonly int ChefId;
        public readonly FeedpostModel FeedpostModel;

        public RestaurantCompletedModel(long reward, int chefId, FeedpostModel feedpostModel, bool isRecompletion, bool showRound = false, int round = 0)
        {
            Reward = reward;
            ChefId = chefId;
            FeedpostModel = feedpostModel;
            IsRecompletion = isRecompletion;
            ShowRound = showRound;
            Round = round;
        }
    }

    internal static class RestaurantCompletedModelExtensions
    {
        /// <summary>
        /// Projects only reward, recompletion and show-round, dropping chef id, round and feed
        /// post.
        /// </summary>
        public static RestaurantCompletedViewModel AsViewModel(this RestaurantCompletedModel @this)
        {
            return new RestaurantCompletedViewModel(@this.Reward, @this.IsRecompletion, @this.ShowRound);
        }
    }

    /// <summary>
    /// A payload-free event with a private constructor, so Default is the only instance that is
    /// ever created.
    /// </summary>
    internal class RestaurantCompletedPopupReadyEvent : IEvent
    {
        private RestaurantCompletedPopupReadyEvent()
        {
        }

        public static readonly RestaurantCompletedPopupReadyEvent Default = new RestaurantCompletedPopupReadyEvent();
    }

    internal class RestaurantCompletedViewModel
    {
        public readonly long Reward;
        public readonly bool IsRecompletion;
        public readonly bool ShowRound;

        public RestaurantCompletedViewModel(long reward, bool isRecompletion, bool showRound)
        {
            Reward = reward;
            IsRecompletion = isRecompletion;
            ShowRound = showRound;
        }
    }
}
