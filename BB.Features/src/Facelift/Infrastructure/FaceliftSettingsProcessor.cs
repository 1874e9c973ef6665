/*
 * Holds the facelift settings taken from the first FaceliftDto received. The map type alone
 * decides whether the feature is active. The lobby type is only reported while the feature is
 * active and reads as Classic otherwise. The coins-widget switch also needs its feature flag.
 */
using System.Linq;
using BB.Features.Communication;
using BB.Features.Facelift.Dto;
using BB.Features.Facelift.Model;
using BB.Features.FeatureFlags;
using BB.Features.FeatureSettings;

namespace BB.Features.Facelift.Infrastructure
{
    internal class FaceliftSettingsProcessor : IRequestCollector<FaceliftDto>, IFaceliftSettings, IFeatureSettings
    {
        private const string ClassicType = "classic";
        private const string ModernType = "modern";
        private const string TurnOffCoinsWidgetFeature = "turn_off_coins_in_hud";
        
        private readonly IFeatureFlagsFacade _facade;
        
        private FaceliftType _lobby;
        
        public FaceliftSettingsProcessor(IFeatureFlagsFacade facade)
        {
            _facade = facade;
        }

        public bool IsFeatureActive => Map == FaceliftType.Modern;
        /// <summary>
        /// Both conditions must hold, and the feature flag is queried again on every read.
        /// </summary>
        public bool IsTurnOffCoinsWidgetFeatureActive => IsFeatureActive && _facade.IsFeatureEnabled(TurnOffCoinsWidgetFeature);
        public FaceliftType Map { get; private set; }
        /// <summary>
        /// Example: lobbyType "modern" with mapType "classic" makes IsFeatureActive false, so Lobby
        /// reads Classic.
        /// </summary>
        public FaceliftType Lobby => IsFeatureActive == false ? FaceliftType.Classic : _lobby;

        public void Collect(IDataEnumerator<FaceliftDto> enumerator)
        {
            // Only the first DTO is used. When none arrives, the previously held values stay
            // unchanged.
            var faceliftDto = enumerator.Enumerate().FirstOrDefault();

            if (faceliftDto != null)
            {
                _lobby = ParseFaceliftType(faceliftDto.lobbyType);
                Map = ParseFaceliftType(faceliftDto.mapType);
            }
        }

        private static FaceliftType ParseFaceliftType(string type)
        {
            // Matching is exact and case-sensitive. Any other string, including null, gives
            // Undefined, which leaves the feature inactive when it is the map type.
            switch (type)
            {
                case ClassicType:
                    return FaceliftType.Classic;
                case ModernType:
                    return FaceliftType.Modern;
                default:
                    return FaceliftType.Undefined;
            }
        }
    }
}
