using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using BB.Features.User.Avatar.Views;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.RoundPlayers.Common
{
    /// <summary>
    /// Loads the online players views. Avatars are created synchronously at a given size, while the
    /// other views load asynchronously and report errors through OperationResult.
    /// </summary>
    internal interface IRoundPlayersViewsFactory
    {
        /// <summary>
        /// Создает View списка.
        /// </summary>
        Task<OperationResult<IRoundPlayersBoardView>> CreatePlayersBoardViewAsync(CancellationToken token);

        /// <summary>
        /// Создает View таблицы.
        /// </summary>
        Task<OperationResult<IRoundPlayersTableView>> CreatePlayersTableViewAsync(CancellationToken token);

        /// <summary>
        /// Создает View игрока.
        /// </summary>
        Task<OperationResult<IPlayerView>> CreatePlayerViewAsync(CancellationToken token);

        /// <summary>
        /// Creates the table view of one player, filled with that player's data.
        /// </summary>
        Task<OperationResult<IPlayerView>> CreatePlayerViewAsync(PlayerModel player, CancellationToken token);

        /// <summary>
        /// Создает View элемента списка для игрока.
        /// </summary>
        Task<OperationResult<IPlayerView>> CreateBoardItemViewAsync(PlayerModel player, CancellationToken token);

        /// <summary>
        /// Создает View победителя в списке.
        /// </summary>
        Task<OperationResult<IPlayerView>> CreateBoardWinnerViewAsync(CancellationToken token);

        /// <summary>
        /// Создает View модуля аватара.
        /// </summary>
        /// <param name="player">Данные игрока.</param>
        /// <param name="size">Размер аватара.</param>
        IUserAvatarView CreateAvatarView(PlayerModel player, Size size);

        /// <summary>
        /// Создает View флага.
        /// </summary>
        /// <param name="flag">Код флага.</param>
        Task<OperationResult<ContainerNode>> CreateFlagAsync(string flag, CancellationToken token);
    }
}
