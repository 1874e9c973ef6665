/*
 * Maps the current tutorial step to the asset bundles that must be loaded for it. The buy-cards
 * bundle path is exposed separately so the tutorial controller can name its resources.
 */
using System.Collections.Generic;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Tutorial.Steps;

namespace BB.Bingo.RoomModules.FtueTutorial.Common
{
    internal class FtueCityTutorialPathResolver : IFtueCityTutorialPathResolver
    {
        private readonly IFtueCityTutorialInfoProvider _infoProvider;

        public FtueCityTutorialPathResolver(IFtueCityTutorialInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public string BcsBundleId => @"dynamic/features/bingo_modules/tutorial/bcs_tutorial";

        /// <summary>
        /// Returns the one bcs bundle when the step is BuyCards, and an empty array for None or any
        /// other step.
        /// </summary>
        public IReadOnlyCollection<string> GetMandatoryBundleIds()
        {
            if (_infoProvider.CurrentStep != FtueTutorialStep.BuyCards)
            {
                return System.Array.Empty<string>();
            }

            return new[] { BcsBundleId };
        }
    }
}
