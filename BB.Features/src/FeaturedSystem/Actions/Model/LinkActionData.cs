/*
 * Empty abstract base for extra data attached to game link actions.
 */
namespace BB.Features.FeaturedSystem.Actions.Model
{
	public abstract class LinkActionData
	{
	}
}
