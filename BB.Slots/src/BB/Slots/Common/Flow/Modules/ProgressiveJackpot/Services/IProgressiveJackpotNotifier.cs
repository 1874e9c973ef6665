using System.Threading.Tasks;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Services
{
    /// <summary>
    /// Notifies about progressive jackpot win
    /// </summary>
    public interface IProgressiveJackpotNotifier
    {
        /// <summary>
        /// The returned task lets the caller wait until the winner display is over.
        /// </summary>
        Task NotifyJackpotWinnerAsync(ProgressiveJackpotWinModel model);
    }
}
