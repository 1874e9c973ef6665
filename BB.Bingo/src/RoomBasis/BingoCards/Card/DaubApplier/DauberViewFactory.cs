/*
 * Picks the asset path for a cell's dauber view and loads it with the given color. A mod's own
 * dauber wins when the path finder knows one; otherwise the dauber from the user's inventory is
 * used.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Features.Communication;
using BB.Features.Inventory.CustomDaubers.Views;
using Core;
using Monosyne;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    internal class DauberViewFactory : IDauberViewFactory
    {
        private readonly GameSession _gameSession;
        private readonly IModDauberPathFinder _dauberPathFinder;
        private readonly ICellDauberViewProvider _cellDauberViewProvider;

        public DauberViewFactory(GameSession gameSession,
            IModDauberPathFinder dauberPathFinder,
            ICellDauberViewProvider cellDauberViewProvider)
        {
            _gameSession = gameSession;
            _dauberPathFinder = dauberPathFinder;
            _cellDauberViewProvider = cellDauberViewProvider;
        }

        public Task<OperationResult<ICustomDauberView>> GetDauberViewAsync(ICollection<CellModModel> mods,
            Color dauberColor)
        {
            // Mods are checked in the collection's enumeration order, and the first with a
            // resolvable path decides while later mods are ignored. An empty collection goes
            // straight to the inventory fallback.
            foreach (var mod in mods)
            {
                var operation = _dauberPathFinder.FindModDauberPath(mod.Type);
                if (operation.IsCompleted)
                {
                    var path = operation.Result;
                    return _cellDauberViewProvider.GetAsync(new CellDauberViewProviderId(path, dauberColor));
                }
            }

            return GetDauberViewAsync(dauberColor);
        }

        private Task<OperationResult<ICustomDauberView>> GetDauberViewAsync(Color dauberColor)
        {
            // The path is built from the inventory's DauberId, so changing the equipped dauber
            // changes which asset loads.
            var path = $"dynamic/features/daubers/{_gameSession.UserInventory.DauberId}/dauber.object";
            return _cellDauberViewProvider.GetAsync(new CellDauberViewProviderId(path, dauberColor));
        }
    }
}
