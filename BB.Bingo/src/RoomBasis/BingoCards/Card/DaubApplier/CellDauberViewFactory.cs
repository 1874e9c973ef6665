/*
 * Chooses which dauber view to load for a cell from that cell's modifiers. A FreeSpace modifier
 * takes precedence and is loaded through the free-cell provider, keyed by path and the requested
 * color. Otherwise each modifier is tried in collection order through the arbitrary-path provider.
 * If no modifier gives a usable view, the dauber stored in the user's inventory is loaded through
 * the general view provider.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Features.Communication;
using BB.Features.Infra;
using BB.Features.Inventory.CustomDaubers.Views;
using Core;
using Monosyne;


namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    internal class CellDauberViewFactory : ICellDauberViewFactory
    {
        private readonly GameSession _gameSession;
        private readonly IModDauberPathFinder _dauberPathFinder;
        private readonly IViewProvider<ICustomDauberView> _dauberViewProvider;
        private readonly IArbitraryDauberViewProvider _arbitraryDauberViewProvider;
        private readonly IFreeCellDauberViewProvider _freeCellDauberViewProvider;

        public CellDauberViewFactory(
            GameSession gameSession,
            IModDauberPathFinder dauberPathFinder,
            IViewProvider<ICustomDauberView> dauberViewProvider,
            IArbitraryDauberViewProvider arbitraryDauberViewProvider,
            IFreeCellDauberViewProvider freeCellDauberViewProvider)
        {
            _gameSession = gameSession;
            _dauberPathFinder = dauberPathFinder;
            _dauberViewProvider = dauberViewProvider;
            _arbitraryDauberViewProvider = arbitraryDauberViewProvider;
            _freeCellDauberViewProvider = freeCellDauberViewProvider;
        }
        
        public Task<OperationResult<ICustomDauberView>> GetDauberViewAsync(ICollection<CellModModel> mods, Color dauberColor)
        {
            // FreeSpace is checked before the loop so that it wins even when another mod comes
            // first in the collection. If its path does not resolve, control falls through to the
            // loop, which tries every mod, FreeSpace included.
            if (mods.Any(m => m.Type == Room.Common.Mods.BingoModifiers.FreeSpace))
            {
                OperationResult<string> path = _dauberPathFinder.FindModDauberPath(Room.Common.Mods.BingoModifiers.FreeSpace);
                
                if (path.IsCompleted)
                {
                    string freeCellDauberPath = path.Result;
                    return _freeCellDauberViewProvider.GetAsync(new FreeCellDauberViewProviderId(freeCellDauberPath, dauberColor));
                }
            }
            
            foreach (var mod in mods)
            {
                OperationResult<string> path = _dauberPathFinder.FindModDauberPath(mod.Type);

                if (path.IsCompleted)
                {
                    Task<OperationResult<ICustomDauberView>> procedure = _arbitraryDauberViewProvider.GetAsync(path.Result);
                    
                    // A task is skipped only if it is already canceled at this point. A task still
                    // running, or one that fails later, is returned as is, so the later mods are
                    // not tried.
                    if (!procedure.IsCanceled)
                    {
                        return procedure;
                    }
                }
            }
            
            // Reached when mods is empty or no mod yields a resolved path and an uncanceled load.
            return GetDauberViewAsync();
        }

        /// <summary>
        /// Loads the dauber selected in the user's inventory, keyed by its DauberId, with no color
        /// applied here.
        /// </summary>
        public Task<OperationResult<ICustomDauberView>> GetDauberViewAsync()
        {
            return _dauberViewProvider.GetAsync(_gameSession.UserInventory.DauberId);
        }
    }
}
