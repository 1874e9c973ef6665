/*
 * Shared lifecycle for a chef leaderboard tab. OnInitialize asks the subclass for a view, builds
 * the table component on its content and fills the table with view models made from the model.
 * OnStart adds the view, sends the impression once per controller and, on the first start only,
 * positions the table and then either animates the change of place or blinks. It then wires the
 * floating-view click and swipe events, which OnStop removes. OnDispose frees the component and
 * the view.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.User.Avatar;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Common.LeaderBoard;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Domain.Sessions;
using BB.Assets;
using BB.Controllers;
using BB.Features.ResourceConfig;
using Core.Utils;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal abstract class ChefLeaderboardTabControllerBase<TModel> : ControllerBase
        where TModel : ChefLeaderBoardModel
    {
        protected readonly TModel Model;
        private readonly ChefSession _chefSession;
        private readonly IChefLeaderBoardsService _chefLeaderBoardsService;
        private readonly System.Func<Monosyne.Scene.V3.ContainerNode, IChefLeaderBoardTableComponent> _componentFactory;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IResourceConfigLoader _configLoader;
        private readonly ChefEventAggregator _chefEventAggregator;

        private IChefLeaderBoardTableComponent _component;
        private BB.Assets.IContentView _view;
        /// <summary>
        /// Both flags live as long as the controller, not a single start, so later starts skip the
        /// impression, placement and animation and go straight to wiring events.
        /// </summary>
        private bool _isFirstTabOpen = true;
        private bool _isImpressionSent;

        protected ChefLeaderboardTabControllerBase(
            TModel model,
            ChefSession chefSession,
            System.Func<Monosyne.Scene.V3.ContainerNode, IChefLeaderBoardTableComponent> componentFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            IOverlayFactory overlayFactory,
            IChefLeaderBoardsService chefLeaderBoardsService,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IResourceConfigLoader configLoader,
            ChefEventAggregator chefEventAggregator)
        {
            Model = model;
            _chefSession = chefSession;
            _componentFactory = componentFactory;
            _avatarViewModelFactory = avatarViewModelFactory;
            _overlayFactory = overlayFactory;
            _chefLeaderBoardsService = chefLeaderBoardsService;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _configLoader = configLoader;
            _chefEventAggregator = chefEventAggregator;
        }

        protected abstract BB.Assets.IContentView CreateView();

        protected virtual bool ShouldPlayChangePlaceAnimation => Model.ShouldPlayChangePlaceAnimation;

        protected override void OnInitialize()
        {
            _view = CreateView();
            // The view must exist first, because the table component is built on its Content.
            _component = _componentFactory(_view.Content);

            var (leaders, currentUser) = CreateViewModels(Model);

            _component.SetData(leaders, currentUser, Model.CurrentUser.PreviousChefRank);
        }

        /// <summary>
        /// async void, so OnStop can run while an await is pending. The IsControllerDead checks
        /// after each await return early, so events are not wired on a dead controller.
        /// </summary>
        protected override async void OnStart()
        {
            Canvas.AddChild(_view);

            if (!_isImpressionSent)
            {
                _isImpressionSent = true;
                _chefLeaderBoardsService.SendLeaderBoardImpression(Model.Type, Model.CurrentUser.Rank);
            }

            if (_isFirstTabOpen)
            {
                _isFirstTabOpen = false;
                SetInitialPosition();

                // Subclasses can delay the animation until their page animation finishes; the base
                // waits for nothing.
                await WaitForPageAnimationFinishedAsync();
                if (IsControllerDead)
                    return;

                if (ShouldPlayChangePlaceAnimation)
                {
                    var config = _configLoader
                        .GetConfig<ChefLeaderBoardTableComponentConfig>(
                            _chefResourcesPathResolver.GetLeaderBoardTableComponentConfigPath(_chefSession.Id));
                    // StopToken lets a stop cut the animation short; the config comes from the
                    // path for the current chef session.
                    await _component.PlayChangePlaceAnimationAsync(config, StopToken);
                }
                else
                {
                    // The invisible overlay covers the view while the blink runs and is removed
                    // when the using ends.
                    using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                    {
                        await _component.BlinkAsync().WithFastCancellationSafe(StopToken);
                    }
                }

                if (IsControllerDead)
                    return;
            }

            // The floating view is made clickable only when the user appears among the leaders,
            // because its click scrolls to the user's rank.
            if (Model.IsCurrentUserInLeaders)
            {
                _component.FloatingView.Clicked += OnFloatingViewClicked;
                _component.FloatingView.EnableClick();
            }

            _component.Swiped += OnSwiped;
        }

        protected virtual Task WaitForPageAnimationFinishedAsync()
        {
            return Task.CompletedTask;
        }

        protected override void OnStop()
        {
            // Removing a handler that was never added does nothing, for example when the user is
            // not among the leaders or the controller died during the first-start await.
            _component.Swiped -= OnSwiped;
            _component.FloatingView.Clicked -= OnFloatingViewClicked;
            _component.CancelScrolling();

            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _component.Dispose();
            _view.Dispose();
        }

        private void SetInitialPosition()
        {
            if (ShouldPlayChangePlaceAnimation)
                _component.PrepareForPlayChangePlaceAnimation(Model.CurrentUser.PreviousChefRank, Model.CurrentUser.Rank);
            else
            {
                // Without the animation the table centers on the user's rank, or on place 1 when
                // the user is not listed. With it, the table is prepared to move from
                // PreviousChefRank to Rank.
                var place = Model.IsCurrentUserInLeaders ? Model.CurrentUser.Rank : 1;
                _component.CenterOnPlace(place);
            }
        }

        private void OnFloatingViewClicked()
        {
            _component.ScrollToPlace(Model.CurrentUser.Rank);
        }

        private void OnSwiped(Monosyne.Input.SwipeDirection direction)
        {
            // Any direction other than Right maps to LeftSwipe, and the event bubbles up to the
            // parent.
            DispatchBubblingEvent(
                direction == Monosyne.Input.SwipeDirection.Right
                    ? ChefSwipeEvent.RightSwipe
                    : ChefSwipeEvent.LeftSwipe);
        }

        private (LeaderBoardUserViewModel[] LeaderBoardUserViewModels, LeaderBoardUserViewModel CurrentUser) CreateViewModels(TModel model)
        {
            var data = model.CurrentUser;

            // Only the current user's view model carries the change-place animation flag; every
            // other leader gets false.
            var currentUser = new LeaderBoardUserViewModel(
                data,
                _avatarViewModelFactory.Create(data.Avatar, data.FrameId),
                false,
                ShouldPlayChangePlaceAnimation);

            var result = new LeaderBoardUserViewModel[model.Leaders.Count];
            for (var i = 0; i < result.Length; i++)
            {
                var userModel = model.Leaders[i];

                // A leader whose Id matches the current user reuses the same instance. For leaders
                // [A, me, B] the result is [vmA, currentUser, vmB], and the returned currentUser
                // is that same object.
                if (userModel.Id == currentUser.UserModel.Id)
                    result[i] = currentUser;
                else
                {
                    result[i] = new LeaderBoardUserViewModel(
                        userModel,
                        _avatarViewModelFactory.Create(userModel.Avatar, userModel.FrameId),
                        false,
                        false);
                }
            }

            return (result, currentUser);
        }
    }
}
