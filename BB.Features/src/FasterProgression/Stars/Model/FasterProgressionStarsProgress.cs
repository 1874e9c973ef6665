using System.Collections.Generic;

namespace BB.Features.FasterProgression.Stars.Model
{
    /// <summary>
    /// Server limit for one city: the complete progress value and the milestone values.
    /// </summary>
    internal class FasterProgressionStarsProgress
    {
        public readonly int CityId;
        public readonly int CompleteProgress;
        public readonly IReadOnlyCollection<int> Milestones;

        public FasterProgressionStarsProgress(int cityId, int complete, IReadOnlyCollection<int> milestones)
        {
            CityId = cityId;
            CompleteProgress = complete;
            Milestones = milestones;
        }
    }
}
