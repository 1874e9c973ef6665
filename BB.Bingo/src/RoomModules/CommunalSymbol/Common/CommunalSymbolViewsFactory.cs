/*
 * Creates the communal-symbol views from the paths the resolver supplies. Each async creator loads
 * its resource through the create-resource command with default download settings, chains
 * ThenDisposeResultIfCancelledAsync on the same token, and returns the operation result. The
 * feature bar is then also set to the selected mode. The card symbol item view is built
 * synchronously through the UI factory instead; it is the view the animator pools.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using BB.Utils;
using Monosyne.Content;
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar.Views;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
    internal class CommunalSymbolViewsFactory : ICommunalSymbolViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICommunalSymbolPathResolver _communalSymbolPathResolver;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IUiFactory _uiFactory;

        public CommunalSymbolViewsFactory(ICreateResourceCommand createResourceCommand,
            ICommunalSymbolPathResolver communalSymbolPathResolver, IBffModuleInfoProvider bffModuleInfoProvider, 
            IUiFactory uiFactory)
        {
            _createResourceCommand = createResourceCommand;
            _communalSymbolPathResolver = communalSymbolPathResolver;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// The mode is set only after the load finishes uncancelled, so a cancelled result is
        /// returned untouched.
        /// </summary>
        public async Task<OperationResult<ICommunalSymbolRoundFeatureBarView>> CreateRoundFeatureBarViewAsync(CancellationToken token)
        {
            var result = await _createResourceCommand
                .ExecuteAsync<ICommunalSymbolRoundFeatureBarView>(
                    _communalSymbolPathResolver.ResolveRoundFeatureBarViewPath(), 
                    DownloadSettings.Default,
                    token: token)
                .ThenDisposeResultIfCancelledAsync(token);
            
            // Only cancellation is checked before Result is used.
            if (result.IsCancelled) 
                return result;
            
            // The bff mode index picks the bar's "mode_N" state. For example, index 1 gives
            // "mode_1".
            result.Result.SetMode(_bffModuleInfoProvider.SelectedModeIndex);

            return result;
        }
        
        /// <summary>
        /// The result is returned as is, with no extra setup.
        /// </summary>
        public Task<OperationResult<ICommunalSymbolRoundSymbolView>> CreateRoundSymbolViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<ICommunalSymbolRoundSymbolView>(
                    _communalSymbolPathResolver.ResolveRoundSymbolViewPath(), 
                    DownloadSettings.Default,
                    token: token)
                .ThenDisposeResultIfCancelledAsync(token);
        }
        
        public Task<OperationResult<ICommunalSymbolCardSymbolView>> CreateCardSymbolViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<ICommunalSymbolCardSymbolView>(
                    _communalSymbolPathResolver.ResolveRoundCardSymbolViewPath(), 
                    DownloadSettings.Default,
                    token: token)
                .ThenDisposeResultIfCancelledAsync(token);
        }
        
        /// <summary>
        /// No token or await is involved. The view is created at once, which lets the caller fill
        /// an object pool with it.
        /// </summary>
        public ICommunalSymbolCardSymbolItemView CreateCardSymbolItemView()
        {
            return _uiFactory.Create<ICommunalSymbolCardSymbolItemView>(
                _communalSymbolPathResolver.ResolveCardSymbolItemViewPath(), 
                manageable: true);
        }
        
        /// <summary>
        /// This follows the same load-then-dispose-on-cancel chain as the creators above.
        /// </summary>
        public Task<OperationResult<ICommunalSymbolCardWaveEffectView>> CreateCardWaveEffectViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<ICommunalSymbolCardWaveEffectView>(
                    _communalSymbolPathResolver.ResolveCardWaveEffectViewPath(), 
                    DownloadSettings.Default,
                    token: token)
                .ThenDisposeResultIfCancelledAsync(token);
        }

        /// <summary>
        /// The view is typed as a generic playable content view, not as a communal-symbol
        /// interface.
        /// </summary>
        public Task<OperationResult<IPlayableContentView>> CreateModShowAnimationViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPlayableContentView>(
                    _communalSymbolPathResolver.ResolveModShowAnimationViewPath(), 
                    DownloadSettings.Default,
                    token: token)
                .ThenDisposeResultIfCancelledAsync(token);
        }
    }
}
