/*
 * Creates the two pre-round meta challenge views by loading resources at paths given by the meta
 * challenge path resolver. Both methods use default download settings and pass the caller's
 * cancellation token through. Each adapts the command's task to a result typed by the view
 * interface.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.MetaChallenge.BffWidget.Views;
using BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.MetaChallenge.Common
{
    internal class MetaChallengeViewsFactory : IMetaChallengeViewsFactory
    {
        private readonly IMetaChallengePathResolver _metaChallengePathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public MetaChallengeViewsFactory(
            IMetaChallengePathResolver metaChallengePathResolver,
            ICreateResourceCommand createResourceCommand)
        {
            _metaChallengePathResolver = metaChallengePathResolver;
            _createResourceCommand = createResourceCommand;
        }

        /// <summary>
        /// The top widget lives in the pre-round bundle. The caller, the top widget controller,
        /// checks for cancellation and disposes a completed result it no longer needs.
        /// </summary>
        public Task<IOperationResult<IMetaChallengePreRoundTopWidgetView>> CreatePreRoundTopWidgetViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IMetaChallengePreRoundTopWidgetView>(
                    _metaChallengePathResolver.GetPreRoundTopWidgetPath(),
                    DownloadSettings.Default,
                    token)
                .AsInterfaceAsync();
        }

        /// <summary>
        /// The bff widget path comes from the feature mods folder. Like that path lookup, this
        /// requires an active module, because the resolver reads InfoModel without a check.
        /// </summary>
        public Task<IOperationResult<IMetaChallengePreRoundWidgetView>> CreatePreRoundBffWidgetViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IMetaChallengePreRoundWidgetView>(
                    _metaChallengePathResolver.GetPreRoundBffWidgetPath(),
                    DownloadSettings.Default,
                    token)
                .AsInterfaceAsync();
        }
    }
}
