/*
 * Wraps the postcard/getData server call and its request and response types. GetDataAsync sends
 * the call through the request conveyor with a request factory lambda and types the result as
 * PostcardGetDataResponse.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Postcard.Communication
{
    internal class PostcardApi : IPostcardApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;
        /// <summary>
        /// Static, so a single address is built once and shared by every instance.
        /// </summary>
        private static readonly RpcAddress GetDataRpc = new RpcAddress(new ServerCommunicator(), "postcard/getData");

        public PostcardApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<PostcardGetDataResponse> GetDataAsync(int cityId)
        {
            // Because the request is built inside the lambda, the session id is read when the
            // conveyor builds the request, not when GetDataAsync is called.
            return _requestConveyor.MakeRequestAsync<PostcardGetDataResponse>(GetDataRpc,
                () => new PostcardGetDataRequest { sid = _serverSession.SessionId, city_id = cityId },
                new RequestExecutionParams(false));
        }
    }

    internal class PostcardGetDataRequest : AuthenticatedRequestBase
    {
        public int city_id;
    }

    /// <summary>
    /// The fill command reads all four fields: the badge style, the city info, the tier rewards and
    /// the game feature.
    /// </summary>
    internal class PostcardGetDataResponse
    {
        public StyleUiDto feature_badge_style_ui;
        public PostcardCityInfoDto city_info;
        public RewardDto[] tiersRewards;
        public GameFeatureDto game_feature;
    }

    internal class PostcardCityInfoDto
    {
        public int total_players;
    }

    internal class GameFeatureDto
    {
        public PlayerTournament.Communication.Dto.PlayerTournamentPostCardDto tournaments;
    }

    internal class PostCardTierRewardsDto
    {
        public int achievementId;
        public RewardDto[] rewards;
    }
}
