/*
 * Combines a city model with the session's saved stars progress for that city into a
 * StarsProgressInfo. A missing session entry falls back to a new StarsProgressItem. Progress that
 * any validator rejects is replaced by the milestones' complete value.
 */
using System.Linq;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Features.Stars.Models;

namespace BB.Features.Stars
{
    internal class StarsProgressInfoFactory : IStarsProgressInfoFactory
    {
        private readonly IStarsProgressValidator[] _validators;

        public StarsProgressInfoFactory(IStarsProgressValidator[] validators)
        {
            _validators = validators;
        }

        public StarsProgressInfo Create(CityModel cityModel, GameSession gameSession, bool unlocksNextCity)
        {
            var milestones = cityModel.StarsProgress;

            // The fallback item is not written back to the session here.
            if (!gameSession.GameInfo.StarsProgress.TryGetValue(cityModel.Id, out StarsProgressItem starsProgress))
                starsProgress = new StarsProgressItem();

            // Any stops at the first validator that fails, so later validators are not called.
            if (_validators.Any(v => !v.Validate(cityModel.Id, starsProgress.Progress, nameof(StarsProgressInfoFactory))))
                starsProgress.Progress = milestones.CompleteProgress;

            // Zero is passed when this city does not unlock the next one.
            var unlockMilestone = unlocksNextCity
                ? milestones.UnlockMilestone
                : 0;

            return new StarsProgressInfo(starsProgress, milestones, unlockMilestone);
        }
    }
}
