/*
 * Supplies the optional bingo map tutorial as a single composite step with the Upsell id. Its five
 * substeps focus on the featured dock and wait for it. Then come a featured dock step for
 * button_slots, the next bingo events tab step, and a featured dock step for button_seasonal,
 * listed in that order. The composite and its substeps are created only when the outer delegate is
 * invoked.
 */
using System;
using System.Collections.Generic;
using BB.Features.Tutorial.Steps;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class BingoMapOptionalTutorialStepsFactory : AbstractTutorialStepsFactory<BB.App.Tutorial.Common.IMapTutorialStepsContext>
    {
        public BingoMapOptionalTutorialStepsFactory(ITutorialStepsRepository repository) : base(repository)
        {
        }

        protected override Func<ITutorialStep<BB.App.Tutorial.Common.IMapTutorialStepsContext>>[] GetSteps()
        {
            var steps = new List<Func<ITutorialStep<BB.App.Tutorial.Common.IMapTutorialStepsContext>>>(7);
            steps.Add(() =>
                      {
                          // The substep delegates are built each time the outer delegate runs, so
                          // each composite gets its own step instances.
                          var substeps = new Func<ITutorialStep<BB.App.Tutorial.Common.IMapTutorialStepsContext>>[]
                                         {
                                             () => new FocusOnFeaturedDockStep(),
                                             () => new WaitForFeaturedDockStep(),
                                             () => new FeaturedDockStep(
                                                 TutorialStepId.ClickSlots,
                                                 "button_slots"),
                                             () => new NextBingoEventsFeaturedTabStep(),
                                             () => new FeaturedDockStep(
                                                 TutorialStepId.ClickSeasonal,
                                                 "button_seasonal")

                                         };
                          return new CompositeStep<BB.App.Tutorial.Common.IMapTutorialStepsContext>(
                              TutorialStepId.Upsell,
                              substeps);
                      });
            return steps.ToArray();
        }
    }
}
