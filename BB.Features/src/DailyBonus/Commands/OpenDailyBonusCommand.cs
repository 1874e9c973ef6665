/*
 * Opens the daily bonus popup under a controller and ends in one of three ways. It may redirect to
 * the BlitzyFortune feature, return silently when the bonus is not ready, or send a view event and
 * create the popup controller. The popup creation runs inside a loading-monitoring scope named
 * daily_bonus.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune.Commands;
using BB.Features.DailyBonus.Controllers;
using BB.Features.LoadingMonitoring;
using EventStream;

namespace BB.Features.DailyBonus.Commands
{
    internal class OpenDailyBonusCommand : IOpenDailyBonusCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IEventStream _eventStream;
        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly BB.Features.BlitzyFortune.Common.IBlitzyFortuneSettings _blitzyFortuneSettings;
        private readonly IOpenBlitzyFortuneCommand _openBlitzyFortuneCommand;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenDailyBonusCommand(
            ICreateControllerCommand createControllerCommand,
            IEventStream eventStream,
            IDailyBonusFacade dailyBonusFacade,
            BB.Features.BlitzyFortune.Common.IBlitzyFortuneSettings blitzyFortuneSettings,
            IOpenBlitzyFortuneCommand openBlitzyFortuneCommand,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _createControllerCommand = createControllerCommand;
            _eventStream = eventStream;
            _dailyBonusFacade = dailyBonusFacade;
            _blitzyFortuneSettings = blitzyFortuneSettings;
            _openBlitzyFortuneCommand = openBlitzyFortuneCommand;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public async Task ExecuteAsync(ControllerBase controller, string source, string sourceFeatureId = null, DailyBonusPopupControllerFlowType flowType = DailyBonusPopupControllerFlowType.DailyBonusFlow, bool checkDailyBonusIsReady = true)
        {
            // The redirect applies only to the regular flow; the propose-to-buy flow reaches the
            // popup even with BlitzyFortune enabled.
            if (_blitzyFortuneSettings.FeatureEnabled && flowType == DailyBonusPopupControllerFlowType.DailyBonusFlow)
            {
                await _openBlitzyFortuneCommand.ExecuteAsync(controller, controller.StopToken);
                return;
            }

            // Callers can skip this check; when it runs, a bonus that is not ready ends the call
            // with no event and no popup.
            if (checkDailyBonusIsReady && !_dailyBonusFacade.DailyBonus.Ready)
                return;

            // The send is not awaited, so opening the popup does not wait for the event to be
            // delivered.
            _eventStream.SendAsync(GeneratedEvents.DAILY_BONUS_REQUEST_VIEW(source));

            // The monitoring scope is disposed only after the popup controller has been created
            // and added, so it spans the whole awaited creation.
            using (FeaturesLoadingMonitoringHelper.WrapFeatureOpening("daily_bonus", _loadingMonitoringEventAggregator))
                await _createControllerCommand.CreateAndAddControllerAsync<DailyBonusPopupController, DailyBonusPopupController.Parameters, Monosyne.Unit>(controller, new DailyBonusPopupController.Parameters(flowType, sourceFeatureId));
        }
    }
}
