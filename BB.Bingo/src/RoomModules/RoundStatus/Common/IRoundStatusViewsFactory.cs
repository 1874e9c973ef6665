using BB.Bingo.RoomModules.RoundStatus.PreRound.Views;
using BB.Bingo.RoomModules.RoundStatus.Round.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.RoundStatus.Common
{
    /// <summary>
    /// Loads the pre-round and in-round status views, with cancellation and result-based errors.
    /// </summary>
    internal interface IRoundStatusViewsFactory
    {
        /// <summary>
        /// Создает View статуса до комнаты.
        /// </summary>
        Task<OperationResult<IPreRoundStatusView>> CreatePreRoundStatusViewAsync(CancellationToken token);

        /// <summary>
        /// Создает View статуса комнаты.
        /// </summary>
        Task<OperationResult<IRoundStatusView>> CreateRoundStatusViewAsync(CancellationToken token);
    }
}
