/*
 * Immutable faster-progression data resolved from the container. The item filter reads the
 * per-city collections and the stars progress modifier reads the per-city stars progress. Each
 * consumer takes the first entry matching a city id.
 */
using System.Collections.Generic;

namespace BB.Features.FasterProgression.Model
{
  internal class FasterProgressionModel
  {
    public readonly IReadOnlyCollection<FasterProgressionCollection> Collections;
    public readonly IReadOnlyCollection<FasterProgressionStarsProgress> StarsProgresses;

    public FasterProgressionModel(
      IReadOnlyCollection<FasterProgressionCollection> collections,
      IReadOnlyCollection<FasterProgressionStarsProgress> starsProgresses)
    {
      Collections = collections;
      StarsProgresses = starsProgresses;
    }
  }
}
