/*
 * Maps the module's transport data into its models. Five of the seven methods read the same
 * WomenSoccerDto, so each of those models is a separate view of one payload. The kick response and
 * the affected-tier model each have their own converter.
 */
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Api;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer;

namespace BB.Bingo.RoomModules.WomenSoccer.Common
{
    internal interface IWomenSoccerDataConverter
    {
        WomenSoccerInfoModel ToInfoModel(WomenSoccerDto dto);

        WomenSoccerMiniGameModel ToMiniGameModel(WomenSoccerDto dto);

        WomenSoccerKickResultModel ToKickBallModel(WomenSoccerKickBallResponse response);

        WomenSoccerProgressModel ToProgressModel(WomenSoccerDto dto);

        /// <summary>
        /// Converts from another model type rather than from a DTO or API response.
        /// </summary>
        WomenSoccerTierModel ToTierModel(WomenSoccerAffectedTierModel affectedTierModel);

        WomenSoccerPreRoundTeaserModel ToTeaserModel(WomenSoccerDto dto);

        WomenSoccerDisconnectionPopupsModel ToDisconnectionPopupsModel(WomenSoccerDto dto);
    }
}
