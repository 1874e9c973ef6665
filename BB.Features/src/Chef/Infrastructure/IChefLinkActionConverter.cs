/*
 * Try-pattern conversion from a game link action to a chef link action; false means the action
 * does not convert.
 */
using BB.Features.Chef.Popup;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.Chef.Infrastructure;

internal interface IChefLinkActionConverter
{
    bool TryConvert(GameLinkAction action, out ChefLinkAction chefAction);
}
