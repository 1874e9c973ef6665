using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.FeaturedSystem.AlertSpot.CustomActionHandlers
{
    /// <summary>
    /// Handles the link actions of an alert spot's components in place of the default link handler.
    /// </summary>
    public interface IAlertSpotLinkActionCustomHandler : IComponentActionHandler
    {
    }
}
