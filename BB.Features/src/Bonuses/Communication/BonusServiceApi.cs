/*
 * Sends the two bonus RPCs through the Zuul request conveyor: a GET that lists bonuses of given
 * types and an actionable POST that collects one bonus by id. Each method passes the conveyor a
 * local factory that builds the request body, so the body is created when the conveyor calls it.
 */
using BB.Features.Bonuses.Dto;
using BB.Features.Zuul;
using BB.MonosyneExt;
using BB.Utils;
using Core.Http;
using Telrania.Http.Request;
using IXTALOR;
using System.Threading.Tasks;

namespace BB.Features.Bonuses.Communication
{
    public class BonusServiceApi : IBonusServiceApi
    {
        private static readonly ZuulRpcAddress GetBonusesRpcAddress = new ZuulRpcAddress(
            "bonus-frontend/v3/bonus",
            RequestPlacement.NEW_ARCH,
            HttpMethod.GET);
        
        /// <summary>
        /// Only the collect address is marked actionable.
        /// </summary>
        private static readonly ZuulRpcAddress CollectBonusRpcAddress = new ZuulRpcAddress(
            "bonus-frontend/v3/bonus/collect",
            RequestPlacement.NEW_ARCH,
            HttpMethod.POST,
            isActionable: true);
        
        private readonly IZuulRequestConveyor _requestConveyor;

        public BonusServiceApi(IZuulRequestConveyor zuulRequestConveyor)
        {
            _requestConveyor = zuulRequestConveyor;
        }

        public Task<BonusDto[]> GetBonusesAsync(BonusType[] filteredTypes)
        {
            // Enum values are sent as their integer values, so the server receives type ids rather
            // than names.
            BonusListRequest BonusRequestFactory() => new BonusListRequest
            {
                bonusTypeIds = filteredTypes.SelectArray(t => (int) t)
            };

            return _requestConveyor.MakeRequestAsync<BonusDto[]>(GetBonusesRpcAddress, BonusRequestFactory);
        }

        public Task<CollectBonusResponse> CollectBonusAsync(string bonusId)
        {
            CollectBonusRequest CollectBonusRequestFactory() => new CollectBonusRequest
            {
                bonusId = bonusId
            };

            return _requestConveyor.MakeRequestAsync<CollectBonusResponse>(CollectBonusRpcAddress,
                CollectBonusRequestFactory);
        }
    }
}
