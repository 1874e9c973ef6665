/*
 * Converts a discount indication DTO into an IndicationsModel and accepts only the types sale,
 * deal and offer. Any other type is reported to the error handler as error 100715 and replaced by
 * IndicationsModel.Empty, so the tab simply shows no indication.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Store.Communication.Dtos;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Store.Models
{
    internal class StoreIndicationsModelConverter : IStoreIndicationsModelConverter
    {
        public StoreIndicationsModelConverter(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public IndicationsModel Convert(DiscountIndicationsDto dto)
        {
            // An unsupported type is not fatal. Empty is always valid, so CreateTabModel still
            // builds a valid tab, only without a ribbon or timer.
            if (ValidateType(dto.type) == false)
            {
                _errorHandler.Handle(new ReportableError(
                    100715,
                    $"Store doesn't support indication {dto.type}. The indication will be skipped."));
                return IndicationsModel.Empty;
            }

            // The end time goes through ToServerAdjustedDateTime against ServerTime.Now before it
            // is stored, and IsExpired later compares it with Time.Now.
            return new IndicationsModel(
                dto.type,
                dto.show_ribbon,
                dto.show_timer,
                dto.end_time.ToServerAdjustedDateTime(ServerTime.Now));
        }

        private static bool ValidateType(string type)
        {
            return type.In(_validTypeValues);
        }

        private const string SaleType = "sale";
        private const string DealType = "deal";
        private const string OfferType = "offer";
        private static string[] _validTypeValues = { SaleType, DealType, OfferType };

        private readonly IErrorHandler _errorHandler;
    }
}
