/*
 * Creates the BFF discount widget and tooltip views by loading their scene resources through
 * ICreateResourceCommand. The paths come from ICardDiscountPathResolver, and both loads use
 * default download settings and pass the caller's token on.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountTooltip.Views;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountWidget.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    internal class CardDiscountViewsFactory : ICardDiscountViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICardDiscountPathResolver _cardDiscountPathResolver;

        public CardDiscountViewsFactory(ICreateResourceCommand createResourceCommand, 
            ICardDiscountPathResolver cardDiscountPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _cardDiscountPathResolver = cardDiscountPathResolver;
        }

        /// <summary>
        /// The widget result, whether cancelled or not, is returned exactly as the command produced
        /// it.
        /// </summary>
        public Task<OperationResult<IBffDiscountWidgetView>> CreateWidgetViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBffDiscountWidgetView>(
                _cardDiscountPathResolver.ResolveBffWidgetPath(),
                DownloadSettings.Default,
                token);
        }
        
        public async Task<OperationResult<IBffDiscountTooltipView>> CreateTooltipViewAsync(CancellationToken token)
        {
            var containerViewResult = 
                await _createResourceCommand.ExecuteAsync<IBffDiscountTooltipView>(
                    _cardDiscountPathResolver.ResolveBffTooltipPath(),
                    DownloadSettings.Default, 
                    token);
            // The token is checked again because it may be cancelled after the load finished. In
            // either case a completed view is disposed and a new default result is returned
            // instead, so the loaded view is not passed to the caller.
            if (containerViewResult.IsCancelled || token.IsCancellationRequested)
            {
                containerViewResult.DisposeIfCompleted();
                return new OperationResult<IBffDiscountTooltipView>();
            }
            return containerViewResult;
        }
    }
}
