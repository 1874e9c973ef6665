/*
 * Link action targeting a feature by id, with a Preserve flag fixed at construction.
 */
using BB.Features.FeaturedSystem.Modules.VideoAds.Actions;
using BB.Features.Quests;

namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class LinkAction : LinkActionBase
    {
        public readonly bool Preserve;
        public LinkAction(ulong featureId, bool preserve) : base(ActionType.Link, featureId)
		{
			Preserve = preserve;
		}
    }
}
