/*
 * Resolves daily bonus game links into navigation results for the featured system. For its one
 * supported destination it sends an analytics event and returns a result that interrupts the
 * parent popup and defers opening the wheel purchase offer to the injected command; any other
 * destination is logged as a warning and reported as not handled.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.DailyBonus.Commands;
using EventStream;
using XLog;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class DailyBonusNavigationHandler : IDailyBonusNavigationHandler
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(DailyBonusNavigationHandler));

        private readonly IOpenProposeToBuyWheelCommand _openWheelCommand;
        private readonly IEventStream _eventStream;

        public DailyBonusNavigationHandler(
            IOpenProposeToBuyWheelCommand openWheelCommand,
            IEventStream eventStream)
        {
            _openWheelCommand = openWheelCommand;
            _eventStream = eventStream;
        }

        public LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action)
        {
            // Only "propose_to_buy_wheel" is handled; other values log and return not handled.
            switch (action.Destination)
            {
                case "propose_to_buy_wheel":
                    // Analytics event is sent when the link is resolved, before the wheel opens.
                    _eventStream.SendAsync(GeneratedEvents.DAILY_BONUS_SHOW_WHEEL_VIEW_BY_DEEPLINK());
                    // FeatureId is null when the action has no component model.
                    var featureId = action.ComponentModel?.FeatureId.ToString();
                    // The wheel is not opened here: the lambda captures controller and featureId,
                    // and the command runs only when the receiver of this result invokes it.
                    return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () =>
                        _openWheelCommand.ExecuteAsync(controller, featureId));

                default:
                    // nameof keeps the logged link type text in step with the enum member's name.
                    Log.Warn($"DeepLink with link type \"{nameof(LinkType.DailyBonus)}\" has invalid asset value: \"{action.Destination}\".");
                    return LinkActionHandlingResult.NotHandledResult;
            }
        }
    }
}
