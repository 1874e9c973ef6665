/*
 * Fixed payload that a teams game link carries from the converter to the navigator: which teams
 * screen to open and whether the featured system should be triggered.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.Teams.Common.Models;

namespace BB.Features.Teams.GameLinks.Models
{
    class TeamsLinkActionData : LinkActionData
    {
        public readonly TeamNavigationType NavigationType;
        public readonly bool ShouldTriggerFeaturedSystem;

        public TeamsLinkActionData(TeamNavigationType navigationType, bool shouldTriggerFeaturedSystem)
        {
            NavigationType = navigationType;
            ShouldTriggerFeaturedSystem = shouldTriggerFeaturedSystem;
        }
    }
}
