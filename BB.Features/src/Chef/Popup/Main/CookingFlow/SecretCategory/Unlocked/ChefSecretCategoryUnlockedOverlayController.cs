/*
 * Shows the secret-category unlocked overlay, waits for the claim button and then may share a feed
 * post. OnStart builds the post from the first category-completion reward that carries brag info
 * and offers sharing only if that post is not empty. It shows the view, awaits one ClaimClicked
 * event, hides the view, then runs the sharing command if the user chose to share. Stopping the
 * controller cancels the wait through StopToken, and the controller completes on either path.
 */
using System;
using System.Linq;
using System.Threading;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Unlocked
{
    internal class ChefSecretCategoryUnlockedOverlayController : ControllerWithResultBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefPathResolver;
        private readonly IRewardsManager _rewardsManager;
        private readonly ChefSession _chefSession;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly AuthenticatedSession _authenticatedSession;

        private IChefSecretCategoryUnlockedOverlayView _view;

        public ChefSecretCategoryUnlockedOverlayController(IUiFactory uiFactory,
            IChefResourcesPathResolver chefPathResolver,
            IRewardsManager rewardsManager,
            ChefSession chefSession, IFeedpostSharingCommand feedpostSharingCommand,
            AuthenticatedSession authenticatedSession)
        {
            _uiFactory = uiFactory;
            _chefPathResolver = chefPathResolver;
            _rewardsManager = rewardsManager;
            _chefSession = chefSession;
            _feedpostSharingCommand = feedpostSharingCommand;
            _authenticatedSession = authenticatedSession;
        }

        protected override void OnInitialize()
        {
            string path = _chefPathResolver.GetSecretCategoryUnlockedOverlayPath(_chefSession.Id);
            _view = _uiFactory.Create<IChefSecretCategoryUnlockedOverlayView>(path);
        }

        protected override async void OnStart()
        {
            FeedpostModel feedpostModel = GetFeedpostModel();
            // Configure runs before the view joins the canvas, so the share checkbox is already in
            // its final state when the overlay appears.
            _view.Configure(!feedpostModel.IsEmpty);

            Canvas.AddChild(_view);

            // The token is captured once, so the catch filter checks the same token that the
            // awaited calls received.
            CancellationToken token = StopToken;

            try
            {
                await _view.ShowAsync(token);

                // FromEvent subscribes for one ClaimClicked and unsubscribes afterwards. The bool
                // is already combined in the view from sharing availability and the checkbox.
                bool share = await TaskUtils.FromEvent<bool>(e => _view.ClaimClicked += e,
                    e => _view.ClaimClicked -= e, token);

                await _view.HideAsync(token);

                if (share)
                {
                    // Sharing starts only after the hide animation has finished, and this call is
                    // not given the cancellation token.
                    await _feedpostSharingCommand.ExecuteAsync(this, feedpostModel);
                }
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested) { }

            // Reached after a normal claim and also after a cancellation caught above, so the
            // controller always gets a result.
            Complete(Unit.Nothing);
        }

        protected override void OnStop() => Canvas.RemoveChild(_view);

        protected override void OnDispose() => _view.Dispose();

        private FeedpostModel GetFeedpostModel()
        {
            // Takes the first reward that is a category completion and has brag info, or null if
            // none matches.
            RewardModel reward = _rewardsManager
                .List()
                .FirstOrDefault(r => r.IsChefCategoryCompletion() && r.Options?.Brag != null);

            // Without sharing support the post is FeedpostModel.Empty, which turns the share
            // option off. With no matching reward, a null brag is passed to FromBragInfo.
            return _authenticatedSession.SupportsSharing
                ? Feedpost.FromBragInfo(reward?.Options.Brag)
                : FeedpostModel.Empty;
        }
    }
}
