/*
 * Builds the round players views: the board, the table, player views and their parts. Each view is
 * loaded through the create-resource command from a path given by the path resolver, always with
 * default download settings. Views made of several parts create those parts together through
 * TransactionsFacade. Once that succeeds, the parts are assembled into the player view. When it
 * reports cancellation, an empty result is returned instead. Player-specific views are then filled
 * from a PlayerModel, and the info provider's config decides whether credits and the country flag
 * appear.
 */
namespace BB.Bingo.RoomModules.RoundPlayers.Common
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
    using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
    using BB.Features.Inventory.UserInfo.Country;
    using BB.Features.Resources;
    using BB.Features.Resources.Remote.Models;
    using BB.Features.User.Avatar;
    using BB.Features.User.Avatar.Views;
    using Core;
    using Core.Utils;
    using Monosyne;
    using Monosyne.Scene.V3;
    using UnitOfWork;

    internal class RoundPlayersViewsFactory : IRoundPlayersViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IRoundPlayersPathResolver _roundPlayersPathResolver;
        private readonly IRoundPlayersInfoProvider _roundPlayersInfoProvider;
        private readonly IFlagViewFactory _flagViewFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;

        public RoundPlayersViewsFactory(ICreateResourceCommand createResourceCommand,
                                        IRoundPlayersPathResolver roundPlayersPathResolver,
                                        IRoundPlayersInfoProvider roundPlayersInfoProvider,
                                        IFlagViewFactory flagViewFactory,
                                        IUserAvatarViewModelFactory userAvatarViewModelFactory,
                                        IUserAvatarViewFactory userAvatarViewFactory)
        {
            _createResourceCommand = createResourceCommand;
            _roundPlayersPathResolver = roundPlayersPathResolver;
            _roundPlayersInfoProvider = roundPlayersInfoProvider;
            _flagViewFactory = flagViewFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _userAvatarViewFactory = userAvatarViewFactory;
        }

        public Task<OperationResult<IRoundPlayersBoardView>> CreatePlayersBoardViewAsync(CancellationToken token)
        {
            // Loads the board view directly from the resolved path and passes the operation result
            // back unchanged.
            return _createResourceCommand.ExecuteAsync<IRoundPlayersBoardView>(_roundPlayersPathResolver.ResolvePlayersBoardPath(), DownloadSettings.Default, token);
        }

        public Task<OperationResult<IRoundPlayersTableView>> CreatePlayersTableViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IRoundPlayersTableView>(_roundPlayersPathResolver.ResolvePlayersTablePath(), DownloadSettings.Default, token);
        }

        public async Task<OperationResult<IPlayerView>> CreateBoardWinnerViewAsync(CancellationToken token)
        {
            // Creates a player view from the board item path together with a badge view, then
            // attaches the badge; no player data, flag or badge path is applied here.
            var playerResult = await TransactionsFacade.CreateAllOrDisposeAsync(() => CreatePlayerAsync(_roundPlayersPathResolver.ResolveBoardItemPath(), token),
                                                                                () => CreateBadgeAsync(token),
                                                                                token);

            // A cancelled combined creation gives an empty result with no view.
            if (playerResult.IsCancelled)
                return new OperationResult<IPlayerView>();

            var (winnerPlayerView, winnerBadgeView) = playerResult.Result;
            winnerPlayerView.SetBadge(winnerBadgeView);
            return new OperationResult<IPlayerView>(winnerPlayerView);
        }

        /// <summary>
        /// For the current user, the avatar view model comes from the parameterless factory call.
        /// Other players' models are built from their avatar model and frame id, where a FrameId of
        /// "12" becomes 12 and a null or non-numeric value becomes 0.
        /// </summary>
        public IUserAvatarView CreateAvatarView(PlayerModel player, Size size)
        {
            var view = _userAvatarViewFactory.Create(size);
            if (player.IsCurrentUser)
            {
                view.ViewModel = _userAvatarViewModelFactory.Create();
            }
            else
            {
                if (!int.TryParse(player.FrameId, out var frameId))
                    frameId = 0;

                view.ViewModel = _userAvatarViewModelFactory.Create(player.Avatar, frameId);
            }

            return view;
        }

        public Task<OperationResult<ContainerNode>> CreateFlagAsync(string flag, CancellationToken token)
        {
            // A null or empty flag falls back to the path "default"; the flag view is then built
            // on a background thread, observing the token.
            var flagPath = string.IsNullOrEmpty(flag) ? "default" : flag;
            return AsyncOps.TryOnBackgroundThread(() => _flagViewFactory.Create(flagPath), token);
        }

        public async Task<OperationResult<IPlayerView>> CreatePlayerViewAsync(CancellationToken token)
        {
            // Same steps as CreateBoardWinnerViewAsync, but the player view comes from the player
            // path.
            var playerResult = await TransactionsFacade.CreateAllOrDisposeAsync(() => CreatePlayerAsync(_roundPlayersPathResolver.ResolvePlayerPath(), token),
                                                                                () => CreateBadgeAsync(token),
                                                                                token);

            if (playerResult.IsCancelled)
                return new OperationResult<IPlayerView>();

            var (playerView, badgeView) = playerResult.Result;
            playerView.SetBadge(badgeView);
            return new OperationResult<IPlayerView>(playerView);
        }

        /// <summary>
        /// Same as the board item view, but uses the table player resource path.
        /// </summary>
        public Task<OperationResult<IPlayerView>> CreatePlayerViewAsync(PlayerModel player, CancellationToken token)
        {
            return CreatePlayerInternalAsync(player, _roundPlayersPathResolver.ResolvePlayerPath(), token);
        }

        public Task<OperationResult<IPlayerView>> CreateBoardItemViewAsync(PlayerModel player, CancellationToken token)
        {
            return CreatePlayerInternalAsync(player, _roundPlayersPathResolver.ResolveBoardItemPath(), token);
        }

        private async Task<OperationResult<IPlayerView>> CreatePlayerInternalAsync(PlayerModel player, 
                                                                                   string path, 
                                                                                   CancellationToken token)
        {
            // Creates the player, flag and badge views as one combined operation. The player view
            // then gets the name and an avatar sized to its FrameSize, and the badge view gets the
            // player's badge path before it is attached.
            var playerResult = await TransactionsFacade.CreateAllOrDisposeAsync(() => CreatePlayerAsync(path, token),
                                                                                () => CreateFlagAsync(player.Flag, token),
                                                                                () => CreateBadgeAsync(token),
                                                                                token);
            if (playerResult.IsCancelled)
                return new OperationResult<IPlayerView>();

            var (playerView, flagView, badgeView) = playerResult.Result;
            playerView.SetName(player.Name);
            playerView.SetAvatarView(CreateAvatarView(player, playerView.FrameSize));
            badgeView.SetBadge(player.BadgePath);
            playerView.SetBadge(badgeView);

            // With ShowCredits off, credits are passed as 0, so rank 1 with 500 credits becomes
            // SetWinnerPlace(1, 0).
            var credits = _roundPlayersInfoProvider.Config.ShowCredits ? player.Credits : 0;
            playerView.SetWinnerPlace(player.Rank, credits);

            // The flag view is created in every case but is attached only when ShowCountryFlag is
            // set.
            if (_roundPlayersInfoProvider.Config.ShowCountryFlag)
                playerView.SetFlag(flagView);

            return new OperationResult<IPlayerView>(playerView);
        }

        /// <summary>
        /// Shared by all player view methods; only the resource path differs.
        /// </summary>
        private Task<OperationResult<IPlayerView>> CreatePlayerAsync(string path, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IPlayerView>(path, DownloadSettings.Default, token);
        }

        private Task<OperationResult<IBadgeView>> CreateBadgeAsync(CancellationToken token)
        {
            // Every player view gets its badge view from the same resolved badge path.
            return _createResourceCommand.ExecuteAsync<IBadgeView>(_roundPlayersPathResolver.ResolveBadgePath(), DownloadSettings.Default, token);
        }
    }
}
