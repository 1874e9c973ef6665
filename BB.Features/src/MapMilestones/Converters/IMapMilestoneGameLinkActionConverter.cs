/*
 * Internal converter that returns whether a game link action converted, passing the milestone
 * action model through the out parameter.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.MapMilestones.Models;

namespace BB.Features.MapMilestones.Converters
{
    internal interface IMapMilestoneGameLinkActionConverter
    {
        bool TryConvert(GameLinkAction action, out MapMilestoneActionModel actionModel);
    }
}
