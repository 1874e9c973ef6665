/*
 * Creates the slots arena views using paths from the path resolver. The scene is loaded
 * asynchronously through the resource command, which can be cancelled. The postcard template is
 * created synchronously by the UI factory. A cancelled scene load gives an empty result rather
 * than a view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Facelift.SlotsArena.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Facelift.SlotsArena.Common
{
    public class SlotsArenaViewFactory : ISlotsArenaViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISlotsArenaPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        
        public SlotsArenaViewFactory(ICreateResourceCommand createResourceCommand,
            ISlotsArenaPathResolver pathResolver,
            IUiFactory uiFactory)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
        }

        public async Task<OperationResult<ISlotsArenaView>> CreateSlotsArenaViewAsync(CancellationToken token)
        {
            var path = _pathResolver.ResolveSlotsArenaViewPath();
            var result = await _createResourceCommand.ExecuteAsync<ISlotsArenaView>(path, DownloadSettings.Default, token);
            
            // If the token fires after the resource has already been created, that resource is
            // disposed here so no view is left without an owner. The empty result then tells the
            // caller that nothing was produced.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return new OperationResult<ISlotsArenaView>();
            }
            
            return new OperationResult<ISlotsArenaView>(result.Result);
        }

        public ISlotsArenaPostcardTemplateView CreatePostcardTemplateView()
        {
            var path = _pathResolver.ResolvePostcardTemplateViewPath();
            return _uiFactory.Create<ISlotsArenaPostcardTemplateView>(path, true);
        }
    }
}
