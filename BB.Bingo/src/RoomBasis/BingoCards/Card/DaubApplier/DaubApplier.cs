/*
 * Puts a dauber view on a cell. It keeps the strategies that accept the cell, orders them from
 * highest priority down, and asks each in turn for a view sized to the cell's dauber size. The
 * first completed load is set on the cell view. After Dispose, new calls return before loading
 * anything.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Features.Inventory.CustomDaubers.Views;
using Core;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    internal class DaubApplier : IDaubApplier
    {
        private readonly IDaubApplierStrategy[] _daubApplierStrategies;
        private readonly CancellationTokenSource _disposeToken;

        public DaubApplier(IDaubApplierStrategy[] daubApplierStrategies)
        {
            _daubApplierStrategies = daubApplierStrategies;
            _disposeToken = new CancellationTokenSource();
        }

        /// <summary>
        /// Async void, so callers cannot await it; the dauber is set whenever loading finishes.
        /// </summary>
        public async void ApplyTo(ICardCell cell)
        {
            if (_disposeToken.Token.IsCancellationRequested)
            {
                return;
            }
            var applicableStrategies = _daubApplierStrategies.Where(w => w.IsStrategyApplicable(cell))
                .OrderByDescending(o => o.Priority).ToList();
            var operationResult = await LoadViewAsync(cell, applicableStrategies);

            if (operationResult.IsCompleted)
            {
                cell.View.SetDauber(operationResult.Result);
            }
        }

        public void Dispose()
        {
            _disposeToken.Cancel();
        }

        private static async Task<OperationResult<ICustomDauberView>> LoadViewAsync(ICardCell cell,
            List<IDaubApplierStrategy> applicableStrategies)
        {
            // Strategies are tried one after another, not in parallel. A lower-priority strategy
            // loads only after every higher one failed to complete.
            foreach (var daubApplierStrategy in applicableStrategies)
            {
                var result = await daubApplierStrategy.LoadDauberViewAsync(cell, cell.View.DauberSize);

                if (result.IsCompleted)
                {
                    return result;
                }
            }

            return new OperationResult<ICustomDauberView>();
        }
    }
}
