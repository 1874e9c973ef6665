/*
 * Opens the quests screen for a controller. It is public, unlike most of the other QuestsV2
 * contracts shown.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    public interface IOpenQuestsScreenCommand
    {
        Task ExecuteAsync(ControllerBase controller, CancellationToken token);
    }
}
