/*
 * Chooses the new XP icon step according to the experience tutorial service. When the tutorial
 * should not be shown, it returns an EmptyStep instead. The real step carries the NewWdsTab id,
 * while the empty one carries NewXpIcon.
 */
using BB.App.Tutorial.Common;
using BB.Features.Experience;
using BB.Features.Piggy.Common.Data;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class NewXpIconStepFactory : INewXpIconStepFactory
    {
        private readonly IExperienceTutorialService _experienceTutorialService;
        private readonly IPiggyService _piggyService;
        private readonly PiggyEventsAggregator _piggyEventsAggregator;

        public NewXpIconStepFactory(IExperienceTutorialService experienceTutorialService, IPiggyService piggyService,
            PiggyEventsAggregator piggyEventsAggregator)
        {
            _experienceTutorialService = experienceTutorialService;
            _piggyService = piggyService;
            _piggyEventsAggregator = piggyEventsAggregator;
        }

        public ITutorialStep<IMapTutorialStepsContext> Create()
        {
            if (_experienceTutorialService.ShouldShowNewIconTutorial)
            {
                return new NewXpIconStep(_experienceTutorialService, _piggyService, _piggyEventsAggregator);    
            }

            // Returns an EmptyStep so the sequence keeps a step under the NewXpIcon id even when
            // nothing is shown.
            return new EmptyStep<IMapTutorialStepsContext>(TutorialStepId.NewXpIcon);
        }
    }
}
