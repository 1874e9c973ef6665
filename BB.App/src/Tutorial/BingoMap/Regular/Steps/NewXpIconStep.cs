/*
 * Shows tooltip 11 as a clickable focus step under the NewWdsTab id. While it runs, the overlay's
 * top panel state tracks whether piggy is enabled and is updated on each piggy data change. A
 * completed result is reported to the experience tutorial service as the new icon tutorial having
 * been shown.
 */
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Features.Experience;
using BB.Features.Piggy.Common.Data;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Utils;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class NewXpIconStep : ClickableTooltipFocusStep<IMapTutorialStepsContext>
    {
        private readonly IExperienceTutorialService _experienceTutorialService;
        private readonly IPiggyService _piggyService;
        private readonly PiggyEventsAggregator _piggyEventsAggregator;

        public NewXpIconStep(IExperienceTutorialService experienceTutorialService, IPiggyService piggyService,
            PiggyEventsAggregator piggyEventsAggregator) :
            base(TutorialStepId.NewWdsTab, x => MapTutorialUtils.GetBingoMapTooltipName(x),
                new TooltipParams(11))
        {
            _experienceTutorialService = experienceTutorialService;
            _piggyService = piggyService;
            _piggyEventsAggregator = piggyEventsAggregator;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(IMapTutorialStepsContext context)
        {
            // The subscription lives only for the base execution and is removed even if it throws.
            using ((GetPiggyLayoutSource(context)))
            {
                var result = await base.ExecuteInternalAsync(context);

                if (result.IsCompleted)
                {
                    // Only a completed result is recorded; a cancelled run leaves the service
                    // state unchanged.
                    _experienceTutorialService.ProcessNewIconTutorialShown();
                }

                return result;
            }
        }

        private System.IDisposable GetPiggyLayoutSource(IMapTutorialStepsContext context)
        {
            // Applied once immediately, so the panel is correct before the first piggy update
            // arrives.
            SetOverlayTopPanelLayout(context);
            
            void OnPiggyUpdated(PiggyDataUpdateArgs a) => SetOverlayTopPanelLayout(context);
            
            _piggyEventsAggregator.DataUpdated.Subscribe(OnPiggyUpdated);
            // Unsubscribes the same local function on disposal.
            return new DisposableSource(()=> _piggyEventsAggregator.DataUpdated.Unsubscribe(OnPiggyUpdated));
        }

        private void SetOverlayTopPanelLayout(IMapTutorialStepsContext context)
        {
            var overlayTopPanel = ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).OverlayScene
                .FindById<Monosyne.Scene.Components.IControlComponentHolder>("top_panel");

            // The panel state is "piggy" when piggy is not disabled, and "default" otherwise.
            overlayTopPanel.ToState(_piggyService.IsNotDisabled ? "piggy" : "default");
        }
    }
}
