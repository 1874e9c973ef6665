/*
 * JSON shape of the game feature section, holding city tournament and PvP data under the
 * tournaments and pvp keys.
 */
using Newtonsoft.Json;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.Pvp.Common.Communication;

namespace BB.Features.GameFeature.Communication.Dto
{
    public class GameFeatureDto
    {
        [JsonProperty("tournaments")]
        public CityTournamentsDto tournaments;

        [JsonProperty("pvp")]
        public CityPvpDto pvp;
    }
}
