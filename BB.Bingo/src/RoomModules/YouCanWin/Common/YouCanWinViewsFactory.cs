/*
 * Creates the module's views from skin assets. The board flow loads the board view, then loads one
 * badge view per board item concurrently and attaches them in item order, and finally applies the
 * max mode when the Bff module is active. The celebration flow loads the popup for the line count
 * and winner kind, applies the max mode, and fills in the winner with an avatar sized for the
 * popup. If the badge or popup load is cancelled, the already loaded board or popup is disposed
 * and an empty result is returned. Avatar view models come from the player's avatar data, except
 * for the current user.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.YouCanWin.Board;
using BB.Bingo.RoomModules.YouCanWin.Board.Views;
using BB.Bingo.RoomModules.YouCanWin.Common.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Bingo.RoomModules.YouCanWin.Common
{
    internal class YouCanWinViewsFactory : IYouCanWinViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IYouCanWinPathResolver _youCanWinPathResolver;
        private readonly IYouCanWinInfoProvider _youCanWinInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;

        public YouCanWinViewsFactory(ICreateResourceCommand createResourceCommand,
                                           IYouCanWinPathResolver youCanWinPathResolver,
                                           IYouCanWinInfoProvider youCanWinInfoProvider,
                                           IBffModuleInfoProvider bffModuleInfoProvider,
                                           IUserAvatarViewModelFactory userAvatarViewModelFactory,
                                           IUserAvatarViewFactory userAvatarViewFactory)
        {
            _createResourceCommand = createResourceCommand;
            _youCanWinPathResolver = youCanWinPathResolver;
            _youCanWinInfoProvider = youCanWinInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _userAvatarViewFactory = userAvatarViewFactory;
        }

        #region IYouCanWinViewFactory

        public async Task<OperationResult<IYouCanWinBoardView>> CreateYouCanWinBoardViewAsync(CancellationToken token)
        {
            OperationResult<IYouCanWinBoardView> createBoardOperation = await CreateBoardViewAsync(token);
            // Returns the board operation unchanged, skipping badge loading, when the board load
            // was cancelled or the token has fired. In the second case a completed board still
            // reaches the caller.
            if (createBoardOperation.IsCancelled || token.IsCancellationRequested)
            {
                return createBoardOperation;
            }

            IYouCanWinBoardView board = createBoardOperation.Result;

            // Every badge load starts before any is awaited, so they run concurrently; three board
            // items, for example, give three badge loads.
            Task<OperationResult<IBadgeView>>[] badgeViewTasks = new Task<OperationResult<IBadgeView>>[board.Items.Length];
            for (int i = 0; i < board.Items.Length; i++)
            {
                badgeViewTasks[i] = CreateBadgeViewAsync(token);
            }

            OperationResult<IBadgeView[]> createBadgeViewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(badgeViewTasks, token);
            // When the badge loads are cancelled, the loaded board is disposed and an empty result
            // is returned, so no board without badges reaches the caller.
            if (createBadgeViewsOperation.IsCancelled)
            {
                createBoardOperation.DisposeIfCompleted();

                return new OperationResult<IYouCanWinBoardView>();
            }

            IBadgeView[] badgeViews = createBadgeViewsOperation.Result;
            // Badge i goes to item i, which relies on the combined result keeping the task order
            // and matching the item count.
            for (int i = 0; i < badgeViews.Length; i++)
            {
                board.Items[i].SetBadgeView(badgeViews[i]);
            }

            // Items keep their loaded state when the Bff module is inactive; the same max mode
            // index is applied to every item.
            if (_bffModuleInfoProvider.IsActive)
            {
                board.Items.ForEach(item => item.SetMaxMode(_bffModuleInfoProvider.GetMaxModeIndex()));
            }

            return createBoardOperation;
        }

        public async Task<OperationResult<IBingoCelebrationView>> CreateBingoCelebrationViewAsync(YouCanWinPlayerModel playerModel,
                                                                                                  int bingoLines,
                                                                                                  CancellationToken token)
        {
            // The popup path depends on the line count and on whether the winner is the current
            // user, so each combination loads a separate asset.
            OperationResult<IBingoCelebrationView> createBingoWinnerViewOperation = await _createResourceCommand.ExecuteAsync<IBingoCelebrationView>(
                _youCanWinPathResolver.ResolveCelebrationPopupPath(bingoLines, playerModel.IsCurrentUser),
                DownloadSettings.Default,
                token
            );

            // A popup that finished loading just before cancellation is disposed here rather than
            // returned.
            if (createBingoWinnerViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                createBingoWinnerViewOperation.DisposeIfCompleted();
                return new OperationResult<IBingoCelebrationView>();
            }

            IBingoCelebrationView bingoWinnerView = createBingoWinnerViewOperation.Result;
            if (_bffModuleInfoProvider.IsActive)
            {
                bingoWinnerView.SetMaxMode(_bffModuleInfoProvider.GetMaxModeIndex());
            }

            // The avatar is created at the size reported by the loaded popup.
            IUserAvatarView userAvatarView = CreateAvatarView(playerModel, bingoWinnerView.AvatarSize);

            // Reading InfoModel here requires the info provider to hold an info model for this
            // room.
            bingoWinnerView.SetWinner(userAvatarView, 
                                      playerModel.Name, 
                                      playerModel.Credits,
                                      playerModel.CityMode,
                                      playerModel.IsCurrentUser, 
                                      _youCanWinInfoProvider.InfoModel.ShowChangePatternAnimation);

            return createBingoWinnerViewOperation;
        }

        public IUserAvatarView CreateAvatarView(YouCanWinPlayerModel youCanWinPlayer, Size size)
        {
            IUserAvatarView wsUserAvatarView = _userAvatarViewFactory.Create(size);
            
            // The current user's view model comes from the parameterless factory call rather than
            // the server avatar data; other players use their avatar model and frame.
            if (youCanWinPlayer.IsCurrentUser)
            {
                wsUserAvatarView.ViewModel = _userAvatarViewModelFactory.Create();
            }
            else
            {
                int frameId; 
                // A frame id that is null or not an integer becomes 0; for example "12" gives 12
                // and "gold" gives 0.
                if (!int.TryParse(youCanWinPlayer.FrameId, out frameId))
                {
                    frameId = 0;
                }
                wsUserAvatarView.ViewModel = _userAvatarViewModelFactory.Create(youCanWinPlayer.Avatar, frameId);
            }

            return wsUserAvatarView;
        }
        
        #endregion

        #region Loaders

        /// <summary>
        /// Board and badge views both load from the main skin bundle with default download
        /// settings.
        /// </summary>
        private Task<OperationResult<IYouCanWinBoardView>> CreateBoardViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IYouCanWinBoardView>(_youCanWinPathResolver.ResolveYouCanWinViewPath(),
                                                                            DownloadSettings.Default,
                                                                            token);
        }

        private Task<OperationResult<IBadgeView>> CreateBadgeViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBadgeView>(_youCanWinPathResolver.ResolveBadgePath(),
                                                                   DownloadSettings.Default,
                                                                   token);
        }

        #endregion
    }
}
