/*
 * Creates badge views from remote resources. The badge path resolver turns the asset name into a
 * scene path, and the create-resource command loads it as an IBadgeView with default download
 * settings and the caller's cancellation token. The outcome comes back wrapped in an
 * OperationResult for the caller to inspect.
 */
namespace BB.Features.TopPanel.Widgets.Decorations.Common.Badges
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.Resources;
    using BB.Features.Resources.Remote.Models;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Views;
    using Core;

    public class DecorationBadgeViewFactory : IDecorationBadgeViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDecorationBadgePathResolver _decorationBadgePathResolver;

        public DecorationBadgeViewFactory(ICreateResourceCommand createResourceCommand, IDecorationBadgePathResolver decorationBadgePathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _decorationBadgePathResolver = decorationBadgePathResolver;
        }

        public Task<OperationResult<IBadgeView>> CreateAsync(string asset, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBadgeView>(_decorationBadgePathResolver.GetBadgePath(asset), DownloadSettings.Default, token);
        }
    }
}
