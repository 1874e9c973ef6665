/*
 * Holds the wheel-of-offers model built from the first WooDto collected from a request. It falls
 * back to an empty default model before any collection happens or when no DTO arrives.
 */
using System.Linq;

using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.WheelOfOffers.Models;
using BB.Features.WheelOfOffers.Utils;

namespace BB.Features.WheelOfOffers.Infra
{
    public class WheelOfOffersDataProvider : IRequestCollector<WooDto>, IWheelOfOffersDataProvider
    {
        private readonly WheelOfOffersModel _default = new WheelOfOffersModel();
        private WheelOfOffersModel _wheelOfOffers;

        /// <summary>
        /// This never returns null: until Collect runs, readers get the empty default.
        /// </summary>
        public WheelOfOffersModel WheelOfOffers => _wheelOfOffers ?? _default;

        public void Collect(IDataEnumerator<WooDto> enumerator)
        {
            var wooDto = enumerator.Enumerate().FirstOrDefault();

            _wheelOfOffers = wooDto != null ? wooDto.ToWooModel() : _default;
        }
    }
}
