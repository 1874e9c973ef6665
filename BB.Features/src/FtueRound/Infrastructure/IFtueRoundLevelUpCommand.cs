/*
 * Runs the round's level-up step against a given controller.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.FtueRound.Infrastructure {
    public interface IFtueRoundLevelUpCommand {
        Task ExecuteAsync(ControllerBase controller);
    }
}
