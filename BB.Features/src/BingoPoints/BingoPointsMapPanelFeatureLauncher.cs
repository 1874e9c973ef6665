/*
 * Hooks the bingo points popup into map panel event handling. CheckConditions accepts only
 * OpenBingoPointsEvent and always sets options that force-close the postcard and do not handle the
 * event asynchronously. LaunchAsync runs the open-bingo-points command under the context's parent.
 */
using BB.Controllers;
using BB.Features.BingoPoints.Commands;
using BB.Features.Events;
using BB.Features.Infra;
using System.Threading.Tasks;

namespace BB.Features.BingoPoints
{
    internal class BingoPointsMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenBingoPointsCommand _openBingoPointsCommand;

        public BingoPointsMapPanelFeatureLauncher(IOpenBingoPointsCommand openBingoPointsCommand)
        {
            _openBingoPointsCommand = openBingoPointsCommand;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            options = new MapPanelFeatureLaunchOptions { ForceClosePostcard = true, HandleAsyncEvent = false };
            return e is OpenBingoPointsEvent;
        }

        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context) => _openBingoPointsCommand.ExecuteAsync(context.Parent);
    }
}
