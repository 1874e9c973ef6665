/*
 * Loads the elite widget resource from the path the resolver supplies, with default download
 * settings and the caller's token. The OperationResult may come back cancelled; SaveUpHudPresenter
 * checks for that and disposes a result that completed but is no longer wanted.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.SaveUpGame.Common.Hud.EliteWidget.Views;
using Core;

namespace BB.Features.SaveUpGame.Common.Hud.EliteWidget
{
    public class CreateSaveUpHudEliteWidgetCommand : ICreateSaveUpHudEliteWidgetCommand
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISaveUpEliteWidgetPathResolver _pathResolver;

        public CreateSaveUpHudEliteWidgetCommand(
            ICreateResourceCommand createResourceCommand,
            ISaveUpEliteWidgetPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<ISaveUpHudEliteWidget>> ExecuteAsync(CancellationToken token)
        {
            // The path is asked for on every execution rather than stored, so a resolver returning
            // a different path takes effect without rebuilding the command.
            return _createResourceCommand
                .ExecuteAsync<ISaveUpHudEliteWidget>(_pathResolver.GetWidgetPath(), DownloadSettings.Default, token);
        }
    }
}
