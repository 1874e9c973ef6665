/*
 * Steps factory for the optional slots map tutorial that defines no steps.
 */
using BB.App.Tutorial.Common;
using BB.Features.Tutorial.Steps;
using Core.Utils;
using System;

namespace BB.App.Tutorial.SlotsMap.Steps
{
    public class SlotsMapOptionalTutorialStepsFactory : AbstractTutorialStepsFactory<IMapTutorialStepsContext>
    {
        public SlotsMapOptionalTutorialStepsFactory(ITutorialStepsRepository repository) : base(repository)
        {
        }

        protected override Func<ITutorialStep<IMapTutorialStepsContext>>[] GetSteps()
        {
            // An empty array, so this factory supplies no step at all.
            return Array<Func<ITutorialStep<IMapTutorialStepsContext>>>.Empty;
        }
    }
}
