using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.SaveUpGame.Commands
{
    public static class OpenSaveUpGameCommandExtensions
    {
        /// <summary>
        /// The form BB.Bingo's coloring room badge calls, naming the game's type game and the token
        /// cancel.
        /// </summary>
        public static Task ExecuteAsync(this IOpenSaveUpGameCommand command, ControllerBase controller, SaveUpGameType game,
            SaveUpData data, SaveUpGameSource source, IViewContext viewContext, CancellationToken cancel)
        {
            return command.ExecuteAsync(controller, game, data, source, viewContext, token: cancel);
        }
    }
}
