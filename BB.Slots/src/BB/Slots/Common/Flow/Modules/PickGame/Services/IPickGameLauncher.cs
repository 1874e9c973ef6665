/*
 * Launches a new pick game or restores one from restore data. Both calls return the pick game
 * result wrapped in an OperationResult.
 */
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common;
using Core;

namespace BB.Slots.Common.Flow.Modules.PickGame.Services
{
    public interface IPickGameLauncher
    {
        Task<OperationResult<PickGameResult>> LaunchPickGameAsync(PickGameStartData data);
        Task<OperationResult<PickGameResult>> RestorePickGameAsync(PickGameRestoreData data);
    }
}
