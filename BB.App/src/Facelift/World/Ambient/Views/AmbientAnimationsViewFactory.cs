/*
 * Creates ambient animation views by resolving the asset name to a bundle path through the path
 * provider. It then asks the resource command for an IAmbientAnimationView at that path with
 * default download settings. Success or failure comes back in the OperationResult, and the token
 * is passed through.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.World.Ambient.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.App.Facelift.World.Ambient.Views
{
    internal class AmbientAnimationsViewFactory : IAmbientAnimationsViewFactory
    {
        private readonly IAmbientAnimationPathProvider _provider;
        private readonly ICreateResourceCommand _command;
        
        public AmbientAnimationsViewFactory(IAmbientAnimationPathProvider provider, ICreateResourceCommand command)
        {
            _provider = provider;
            _command = command;
        }
        
        public Task<OperationResult<IAmbientAnimationView>> CreateAsync(string assetPath, CancellationToken token)
        {
            var animationPath = _provider.GetAnimationPath(assetPath);
            return _command.ExecuteAsync<IAmbientAnimationView>(animationPath, DownloadSettings.Default, token);
        }
    }
}
