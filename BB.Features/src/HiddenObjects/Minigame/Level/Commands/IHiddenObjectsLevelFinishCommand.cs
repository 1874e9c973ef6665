/*
 * Asynchronous command that finishes a level round from the controller, theme id, finish model,
 * view context and a cancellation token.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Commands
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.HiddenObjects.Common.Models;

    internal interface IHiddenObjectsLevelFinishCommand
    {
        Task ExecuteAsync(ControllerBase controller, int themeId, FinishLevelRoundModel finishModel, IViewContext viewContext, CancellationToken token);
    }
}
