/*
 * Current and maximum round numbers of a meta challenge.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MetaChallengeRoundInfoDto
    {
        public int current_round_number;
        public int max_round_number;
    }
}
