/*
 * Copies the stored star progress of each city onto that city's live StarsProgress model. It reads
 * the stars repository that the collector fills and looks cities up through the cities repository;
 * it reports whether at least one city model changed. Calling it again writes the same stored
 * values again.
 */
using System.Linq;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.FasterProgression.Infrastructure;
using BB.Features.FasterProgression.Stars.Model;

namespace BB.Features.FasterProgression.Stars
{
    internal class FasterProgressionStarsProgressModifier : IFasterProgressionStarsProgressModifier
    {
        private readonly IFasterProgressionRepository<FasterProgressionStarsProgress> _starsProgressesRepository;
        private readonly ICitiesRepository _citiesRepository;

        public FasterProgressionStarsProgressModifier(IFasterProgressionRepository<FasterProgressionStarsProgress> starsProgressesRepository,
                                                      ICitiesRepository citiesRepository)
        {
            _starsProgressesRepository = starsProgressesRepository;
            _citiesRepository = citiesRepository;
        }

        public bool TryModify()
        {
            var isModified = false;

            foreach (var starsProgress in _starsProgressesRepository.GetAll())
            {
                // Skips entries whose city is not found or has no StarsProgress model.
                var model = _citiesRepository.Get(starsProgress.CityId)?.StarsProgress;
                if (model != null)
                {
                    model.CompleteProgress = starsProgress.CompleteProgress;
                    // ToArray gives the city model its own copy, so later changes to it do not
                    // reach the stored model.
                    model.Milestones = starsProgress.Milestones.ToArray();
                    
                    isModified = true;
                }
            }

            return isModified;
        }
    }
}
