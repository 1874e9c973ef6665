/*
 * Runs a market offer purchase by passing the API call and a reply converter to a helper inherited
 * from the base class, whose constructor receives the network execution strategy builder factory;
 * the result comes back as an operation result wrapping the converted purchase data model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Market.Communication.Dto;
using BB.Features.SaveUpGame.Market.Models;
using Ioc.Attributes;

namespace BB.Features.SaveUpGame.Market.Communication
{
    [Controlled]
    internal class SaveUpMarketCommunicationService : SaveUpCommunicationServiceBase, ISaveUpMarketCommunicationService
    {
        private readonly ISaveUpMarketApi _saveUpMarketApi;
        private readonly ISaveUpMarketConverter _dataConverter;

        /// <summary>
        /// The builder factory is handed only to the base class, while the API and converter are
        /// kept here for the purchase call.
        /// </summary>
        public SaveUpMarketCommunicationService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            ISaveUpMarketApi saveUpMarketApi,
            ISaveUpMarketConverter dataConverter)
            : base(networkExecutionStrategyBuilderFactory)
        {
            _saveUpMarketApi = saveUpMarketApi;
            _dataConverter = dataConverter;
        }

        /// <summary>
        /// Calls the purchase API and converts the reply into a purchase model. 118003 and the
        /// final true go to the base helper, which decides how they are used.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<SaveUpMarketPurchaseModel>>> PurchaseMarketOfferAsync(int marketId, int offerNumber, IViewContext viewContext,
                                                                                                                                      CancellationToken token)
        {
            // The API call is wrapped in a lambda, so no request starts until the helper invokes
            // it; marketId and offerNumber are captured unchanged with no range check, and the
            // converter is passed as a method group to run on the reply.
            return CallAndConvertAsync<SaveUpMarketPurchaseResponseDto, SaveUpDataModel<SaveUpMarketPurchaseModel>>(() => _saveUpMarketApi.PurchaseAsync(marketId, offerNumber),
                                                                                                                    _dataConverter.ConvertToMarketPurchaseModel,
                                                                                                                    118003,
                                                                                                                    viewContext,
                                                                                                                    token,
                                                                                                                    true);
        }
    }
}
