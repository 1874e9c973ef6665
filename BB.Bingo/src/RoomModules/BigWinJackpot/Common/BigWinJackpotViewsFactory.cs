/*
 * Loads the jackpot's UI resources through the resource command, at paths from the path resolver,
 * with default download settings and the caller's token. The badge and indicator methods return
 * the command's task directly, leaving the caller to handle cancellation. The notification and
 * tooltip methods await the load and then configure the view. On cancellation they dispose any
 * loaded result and return an empty OperationResult instead. The notification view also gets a
 * user avatar view inserted into its placeholder.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.BigWinJackpot.Badge.Views;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common
{
    internal class BigWinJackpotViewsFactory : IBigWinJackpotViewsFactory
    {
        private readonly IBigWinJackpotPathResolver _bigWinJackpotPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;

        public BigWinJackpotViewsFactory(
            IBigWinJackpotPathResolver bigWinJackpotPathResolver,
            ICreateResourceCommand resourceCommand,
            IUserAvatarViewFactory userAvatarViewFactory,
            IUserAvatarViewModelFactory userAvatarViewModelFactory)
        {

            _bigWinJackpotPathResolver = bigWinJackpotPathResolver;
            _createResourceCommand = resourceCommand;
            _userAvatarViewFactory = userAvatarViewFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
        }

        public Task<OperationResult<IBigWinJackpotIndicatorView>> CreateIndicatorViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBigWinJackpotIndicatorView>(
                _bigWinJackpotPathResolver.ResolveIndicatorViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<IBigWinJackpotUnderCardsBadgeOverlayView>> CreateBadgeUnderCardsOverlayViewAsync(
            CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBigWinJackpotUnderCardsBadgeOverlayView>(
                _bigWinJackpotPathResolver.ResolveIndicatorUnderCardsOverlayViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<IBigWinJackpotOverCardsBadgeOverlayView>> CreateBadgeOverCardsOverlayViewAsync(
            CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBigWinJackpotOverCardsBadgeOverlayView>(
                _bigWinJackpotPathResolver.ResolveIndicatorOverCardsOverlayViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// Awaits the notification view, then fills it from viewModel and attaches an avatar view
        /// built from the model's Avatar and FrameId.
        /// </summary>
        public async Task<OperationResult<IBigWinJackpotNotificationView>> CreateNotificationViewAsync(
            BigWinJackpotNotificationViewModel viewModel, 
            CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IBigWinJackpotNotificationView>(
                _bigWinJackpotPathResolver.ResolveIndicatorWinNotificationViewPath(),
                DownloadSettings.Default,
                token);

            // Checks the token as well as the result: the load may finish just before cancellation
            // is requested. In that case the loaded view would otherwise be configured and
            // returned to a caller that no longer wants it, so it is disposed instead.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return new OperationResult<IBigWinJackpotNotificationView>();
            }

            var view = result.Result;

            // The avatar view is sized to the placeholder's bounding rectangle so it matches the
            // slot it is added to.
            var userAvatarView = _userAvatarViewFactory.Create(view.AvatarPlaceholder.BoundingRect.Size());
            userAvatarView.ViewModel = _userAvatarViewModelFactory.Create(viewModel.Avatar, viewModel.FrameId);

            view.SetupView(viewModel);
            view.AvatarPlaceholder.AddChild(userAvatarView);

            // Returns the same result object, whose view is now set up and holds the avatar.
            return result;
        }

        /// <summary>
        /// Loads the info tooltip and sets it to the given mode, applying the same cancellation
        /// handling as the notification.
        /// </summary>
        public async Task<OperationResult<IBigWinJackpotInfoTooltip>> CreateJackpotInfoTooltipAsync(
            int mode,
            CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IBigWinJackpotInfoTooltip>(
                _bigWinJackpotPathResolver.ResolveInfoTooltipPath(),
                DownloadSettings.Default,
                token);

            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return new OperationResult<IBigWinJackpotInfoTooltip>();
            }

            // The mode is applied only after a load that was not cancelled.
            result.Result.SetMode(mode);

            return result;
        }
    }
}
