/*
 * Plays the collection-items-progression completion animation for the city given at construction,
 * then releases its locked label data. The animationData argument is ignored; only the
 * constructor's city is used.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Animations;
using BB.App.Map.Sections;
using BB.Features.Stars.Models;

namespace BB.App.Map.Processors.Animation
{
    public class CollectionItemsProgressionCityProgressAnimationProcessor : IUnlockAnimationProcessor
    {
        private readonly int _previousCity;
        private readonly IMapSectionsManager _mapSectionsManager;
        private readonly IMapCitiesProgressAnimator _mapCitiesProgressAnimator;
        private readonly ILockedLabelsManager _lockedLabelsManager;

        public CollectionItemsProgressionCityProgressAnimationProcessor(int previousCity,
            IMapSectionsManager mapSectionsManager,
            IMapCitiesProgressAnimator mapCitiesProgressAnimator,
            ILockedLabelsManager lockedLabelsManager)
        {
            _previousCity = previousCity;
            _mapSectionsManager = mapSectionsManager;
            _mapCitiesProgressAnimator = mapCitiesProgressAnimator;
            _lockedLabelsManager = lockedLabelsManager;
        }

        public async Task ProcessAnimationAsync(IReadOnlyList<AnimationData> animationData, CancellationToken stopToken)
        {
            // Awaited before any label work, so the releases below happen after the animation
            // finishes or is cancelled.
            await _mapCitiesProgressAnimator.ShowCollectionItemsProgressionCityCompletedAsync(_previousCity, stopToken);

            // Label data is released even when cancelled. Labels and achievements are refreshed
            // only when not cancelled, unlike StarsAnimationProcessor, which refreshes regardless.
            _lockedLabelsManager.ReleaseLabelData(_previousCity);
            if (!stopToken.IsCancellationRequested)
            {
                _mapSectionsManager.UpdateCityLabels(_previousCity);
                _mapSectionsManager.UpdateCityAchievements(_previousCity);
            }
        }
    }
}
