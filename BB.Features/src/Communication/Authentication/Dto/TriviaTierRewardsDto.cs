/*
 * Milestone and big rewards, each keyed by integers parsed from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class TriviaTierRewardsDto
    {
        public Dictionary<int, TriviaTierRewardsPackDto> milestoneRewards;
        public Dictionary<int, TriviaTierRewardsPackDto> bigRewards;
    }
}
