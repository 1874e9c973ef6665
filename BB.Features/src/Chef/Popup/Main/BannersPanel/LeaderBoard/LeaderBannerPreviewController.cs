/*
 * Shows a leader board preview banner on the banners panel. OnInitialize starts creating the view,
 * and every later step waits on that shared task, because _view stays null until creation
 * finishes. OnStart takes one of two paths. When the setting enables the feature, it fetches
 * leader boards and then wires the click and event handlers. Otherwise it waits for the view and
 * marks it disabled. Both paths end by raising BannersPanelTabReady, unless the enabled path was
 * stopped during the fetch. UpdateLeaderBoardsAsync fetches data, waits for the view and fills it
 * through SetData, and it runs again on each KitchenClosing event.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.LeaderBoard;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.User.Avatar;
using Core;
using Core.Utils;
using static Core.OperationResult;

namespace BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard
{
    internal class LeaderBannerPreviewController : ControllerBase
    {
        private readonly IChefLeaderBoardsService _leaderBoardsService;
        private readonly IBannerViewsFactory _viewsFactory;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly ChefSettings _chefSettings;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly ChefSession _chefSession;
        private readonly IChefNavigationService _navigationService;
        
        /// <summary>
        /// Null until CreateAndAddViewAsync succeeds, and it stays null if creation fails or is
        /// cancelled, so every use either checks it or runs only after such a check.
        /// </summary>
        private ILeaderBoardPreviewBannerView _view;
        /// <summary>
        /// Shared by OnStart and UpdateLeaderBoardsAsync so either can await view creation;
        /// awaiting an already finished task continues at once.
        /// </summary>
        private Task _createViewTask;
        
        public LeaderBannerPreviewController(IChefLeaderBoardsService leaderBoardsService, IBannerViewsFactory viewsFactory, IUserAvatarViewModelFactory avatarViewModelFactory, ChefSettings chefSettings, ChefEventAggregator chefEventAggregator, ChefSession chefSession, IChefNavigationService navigationService)
        {
            _leaderBoardsService = leaderBoardsService;
            _viewsFactory = viewsFactory;
            _avatarViewModelFactory = avatarViewModelFactory;
            _chefSettings = chefSettings;
            _chefEventAggregator = chefEventAggregator;
            _chefSession = chefSession;
            _navigationService = navigationService;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Starts view creation without awaiting it; the methods that need the view await
            // _createViewTask.
            _createViewTask = CreateAndAddViewAsync();
        }
        
        protected override async void OnStart()
        {
            // Read once before the first await so the checks below test the token that belongs to
            // this start.
            var stopToken = StopToken;
            if (_chefSettings.ChefLeaderBoardEnabled)
            {
                // This also awaits view creation, so _view is settled when it returns unless the
                // controller died first.
                await UpdateLeaderBoardsAsync();
                if (stopToken.IsCancellationRequested)
                {
                    return;
                }
                
                // Handlers are attached only when a view exists, which also means _view is
                // non-null whenever OnViewClicked or OnBannersPanelLightSwipeStarted runs.
                if (_view != null)
                {
                    _view.Clicked += OnViewClicked;
                    _chefEventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
                    _chefEventAggregator.BannersPanelLightSwipeStarted.Subscribe(OnBannersPanelLightSwipeStarted);
                }
            }
            else
            {
                // Waits for the view here, since nothing else in this branch does.
                await _createViewTask;
                if (!stopToken.IsCancellationRequested && _view != null)
                {
                    _view.SetLeaderBoardFeatureDisabled();
                }
            }
            
            // Raised even when _view is null, so the panel still gets its ready signal when the
            // banner could not be created.
            _chefEventAggregator.BannersPanelTabReady.Raise();
        }

        protected override void OnStop()
        {
            if (_view != null)
            {
                _view.Clicked -= OnViewClicked;
            }
            
            // These run whether or not OnStart subscribed, for example when the feature was
            // disabled.
            _chefEventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
            _chefEventAggregator.BannersPanelLightSwipeStarted.Unsubscribe(OnBannersPanelLightSwipeStarted);
            _chefEventAggregator.BannersPanelTabReady.Clear();
        }

        protected override void OnDispose()
        {
            _view?.RemoveFromParent();
        }
        
        private async Task CreateAndAddViewAsync()
        {
            // Uses DisposeToken rather than StopToken, so a stop does not cancel creation; only
            // disposal does.
            OperationResult<ILeaderBoardPreviewBannerView> operation = await _viewsFactory.CreateLeaderBoardPreviewBannerViewAsync(DisposeToken);
            
            if (!operation.IsCompleted)
            {
                return;
            }

            // If the controller was disposed while waiting, OnDispose already ran with _view null,
            // so the new view is disposed here instead of being added to the canvas.
            if (State == ControllerState.Disposed)
            {
                operation.Result.Dispose();
                return;
            }

            _view = operation.Result;
            Canvas.AddChild(_view);
        }

        private void SetData(ChefLeaderBoardsModel leaderBoardsModel)
        {
            ChefLeaderBoardModel displayedLeaderBoard;
            // Picks the board named by CurrentLeaderBoardType; an unknown type returns without
            // changing the view.
            switch (leaderBoardsModel.CurrentLeaderBoardType)
            {
                case ChefLeaderBoardType.Global:
                    displayedLeaderBoard = leaderBoardsModel.Global;
                    break;
                case ChefLeaderBoardType.ChefClass:
                    displayedLeaderBoard = leaderBoardsModel.ChefClass;
                    break;
                case ChefLeaderBoardType.Friends:
                    displayedLeaderBoard = leaderBoardsModel.Friends;
                    break;
                default:
                    return;
            }

            // Below the points threshold the user sees progress towards it instead of the list.
            // For example, with CurrentChefPoints 120 and VisibilityChefPointsThreshold 500, the
            // threshold view gets 120 and 500 along with the current user's name and avatar.
            if (leaderBoardsModel.IsChefPointsThresholdReached)
            {
                List<LeaderBoardUserViewModel> users = GetUsersToDisplay(displayedLeaderBoard);
                _view.SetupAsPreviewView(users);
            }
            else
            {
                CurrentChefLeaderBoardUserModel currentUser = displayedLeaderBoard.CurrentUser;
                _view.SetupAsThresholdView(
                    _chefSession.LeaderBoardConfig.CurrentChefPoints,
                    leaderBoardsModel.VisibilityChefPointsThreshold,
                    currentUser.Name, _avatarViewModelFactory.Create(currentUser.Avatar, currentUser.FrameId));
            }
        }
        
        private void OnViewClicked()
        {
            _navigationService.NavigateToPage(ChefPage.Leaderboard);
        }

        private void OnKitchenClosing()
        {
            // Started without awaiting; UpdateLeaderBoardsAsync checks IsControllerDead after each
            // of its awaits.
            UpdateLeaderBoardsAsync();
        }
        
        private void OnBannersPanelLightSwipeStarted()
        {
            _view.StartLightSwipe();
        }

        private async Task UpdateLeaderBoardsAsync()
        {
            // A failed request is not returned from here; once the view exists it leads to
            // SetLeaderBoardFeatureDisabled below.
            IOperationResult<ChefLeaderBoardsModel> requestDataResult = await _leaderBoardsService.GetCurrentLeaderBoardAsync(StopToken);

            // Checked before waiting on the view, so a controller stopped or disposed during the
            // request does nothing more.
            if (IsControllerDead)
            {
                return;
            }
            
            await _createViewTask;

            // Checked again because the controller can die while view creation is awaited, and
            // creation may have produced no view.
            if (IsControllerDead || _view == null)
            {
                return;
            }
            
            if (requestDataResult.IsCompleted)
            {
                SetData(requestDataResult.Result);
            }
            else
            {
                _view.SetLeaderBoardFeatureDisabled();
            }
        }
        
        private List<LeaderBoardUserViewModel> GetUsersToDisplay(ChefLeaderBoardModel leaderBoard)
        {
            // View models are built in the order GetUsersForPreview returns the users.
            IReadOnlyList<ChefLeaderBoardUserModel> previewUsers = leaderBoard.GetUsersForPreview();
            
            var result = new List<LeaderBoardUserViewModel>();
            
            foreach (var user in previewUsers)
            {
                // Reference comparison finds the exact CurrentUser instance in the preview list;
                // an equal-valued copy would take the other branch.
                if (ReferenceEquals(user, leaderBoard.CurrentUser))
                {
                    // Only the current user's entry can get the third flag set, and only when
                    // IsCurrentUserInLeaders is false; the fourth flag is false for every entry
                    // here.
                    result.Add(new LeaderBoardUserViewModel(leaderBoard.CurrentUser,
                        _avatarViewModelFactory.Create(user.Avatar, user.FrameId),
                        !leaderBoard.IsCurrentUserInLeaders, false));
                }
                else
                {
                    result.Add(new LeaderBoardUserViewModel(user,
                        _avatarViewModelFactory.Create(user.Avatar, user.FrameId), false, false));
                }
            }
            return result;
        }
    }
}
