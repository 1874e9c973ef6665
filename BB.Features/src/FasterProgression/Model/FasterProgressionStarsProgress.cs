/*
 * Stars progress values for one city, which FasterProgressionStarsProgressModifier copies into
 * that city's StarsProgress.
 */
using System.Collections.Generic;

namespace BB.Features.FasterProgression.Model
{
  internal class FasterProgressionStarsProgress
  {
    public readonly int CityId;
    public readonly int CompleteProgress;
    public readonly IReadOnlyCollection<int> Milestones;

    public FasterProgressionStarsProgress(
      int cityId, int complete, IReadOnlyCollection<int> milestones)
    {
      CityId = cityId;
      CompleteProgress = complete;
      Milestones = milestones;
    }
  }
}
