/*
 * Routes map milestone game links. The action is first converted into a map milestone action, and
 * its type then chooses between dispatching an open-popup event right away and deferring an
 * info-popup command. A failed conversion and an unknown type both return NotHandledResult.
 */
using BB.Controllers;
using BB.Features.Events;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.MapMilestones.Commands;
using BB.Features.MapMilestones.Converters;
using BB.Features.MapMilestones.Models;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    internal class MapMilestoneNavigationHandler : IMapMilestoneNavigationHandler
    {
        private readonly IMapMilestoneGameLinkActionConverter _gameLinkActionConverter;
        private readonly IOpenMapMilestoneInfoCommand _openMapMilestoneInfoCommand;

        public MapMilestoneNavigationHandler(IMapMilestoneGameLinkActionConverter gameLinkActionConverter,
            IOpenMapMilestoneInfoCommand openMapMilestoneInfoCommand)
        {
            _gameLinkActionConverter = gameLinkActionConverter;
            _openMapMilestoneInfoCommand = openMapMilestoneInfoCommand;
        }

        public LinkActionHandlingResult Navigate(ControllerBase controller,
            GameLinkAction action, IViewContext viewContext = null)
        {
            // TryConvert is the only gate. A false result skips the switch and nothing is
            // dispatched.
            if (!_gameLinkActionConverter.TryConvert(action, out var mapMilestoneAction))
            {
                return LinkActionHandlingResult.NotHandledResult;
            }

            switch (mapMilestoneAction.Type)
            {
                case MapMilestoneActionType.OpenMapMilestonePopup:
                    var mapMilestoneEvent = new OpenMapMilestoneEvent(mapMilestoneAction.MapMilestoneId);
                    // The event is dispatched during Navigate, so the shared NotAwaitableResult
                    // has nothing to wait on and its Result only returns a completed task.
                    controller.DispatchBubblingEvent(mapMilestoneEvent);
                    return LinkActionHandlingResult.NotAwaitableResult;
                case MapMilestoneActionType.OpenMapMilestoneInfoPopup:
                    return new LinkActionHandlingResult(
                        LinkActionParentPopupBehavior.Interrupt,
                        () => _openMapMilestoneInfoCommand.ExecuteAsync(controller,
                            viewContext));
                default:
                    return LinkActionHandlingResult.NotHandledResult;
            }
        }
    }
}
