/*
 * Holds the total number of symbols won in a round.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PickCrabRoundDataDto
    {
        public int totalWonSymbols;
    }
}
