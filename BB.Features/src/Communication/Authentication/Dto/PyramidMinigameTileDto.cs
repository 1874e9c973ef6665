/*
 * A numbered tile with integer type and its promo rewards.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PyramidMinigameTileDto
    {
        public int number;
        public int type;
        public PromoRewardsDto rewards;
    }
}
