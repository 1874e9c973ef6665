/*
 * Animates a city's achievements-with-stars label from InitialStar up to FinalStar, one star at a
 * time, each step awaited before the next. The label is found through the section view holding the
 * city. If there is no such section, the animation logs a warning and ends. The starting count is
 * written to the label first, and Completed is cleared when the start is below the last milestone.
 * Each star then plays one of three animations, depending on whether it is the last milestone, the
 * unlock milestone or neither. The parameters come from
 * MapCitiesProgressAnimator.ShowStarsProgressAsync, which caps FinalStar at LastMilestone.
 */
using System;
using System.Threading.Tasks;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.Features.Stars.Models;
using XLog;

namespace BB.App.Map.Sections
{
    public class StarsProgressLobbyAnimation : IMapAnimation<StarsProgressLobbyAnimation.Parameters>
    {
        public static readonly Logger Log = LogManager.Default.GetLogger(nameof(StarsProgressLobbyAnimation));

        public class Parameters
        {
            public readonly int CityId;
            public readonly int InitialStar;
            public readonly int FinalStar;
            public readonly StarsProgressInfo ProgressInfo;
            public readonly System.Threading.CancellationToken StopToken;

            public Parameters(int cityId, int initialStar, int finalStar, StarsProgressInfo progressInfo,
                System.Threading.CancellationToken stopToken)
            {
                CityId = cityId;
                InitialStar = initialStar;
                FinalStar = finalStar;
                ProgressInfo = progressInfo;
                StopToken = stopToken;
            }
        }

        private readonly Parameters _parameters;
        private readonly IMapSectionsManager _mapSectionsManager;

        public StarsProgressLobbyAnimation(Parameters parameters, IMapSectionsManager mapSectionsManager)
        {
            _mapSectionsManager = mapSectionsManager;
            _parameters = parameters;
        }

        public async Task AnimateAsync(IMapView mapView)
        {
            if (_mapSectionsManager.TryGetMapSectionViewByCityId(_parameters.CityId, out var mapSectionView) == false)
            {
                Log.Warn("Failed to animate, map section is not available");
                return;
            }
            var cityFacade = new CityViewFacade(mapSectionView, _parameters.CityId);
            var achievementsLabel = cityFacade.GetLabelForCity<IAchievementsWithStarsView>();
            achievementsLabel.SetStars(_parameters.InitialStar);
            var progressInfo = _parameters.ProgressInfo;

            // Clearing Completed here keeps the label from showing as completed before the loop
            // reaches the last milestone.
            if (_parameters.InitialStar < progressInfo.LastMilestone)
            {
                achievementsLabel.Completed = false;
            }

            // Example with UnlockMilestone 3 and LastMilestone 5, from 2 to 5: star 3 plays the
            // key animation, star 4 the plain one, and star 5 plays last-star and complete
            // together. When InitialStar equals FinalStar, the loop does not run.
            for (var star = _parameters.InitialStar + 1; star <= _parameters.FinalStar; star++)
            {
                if (star == progressInfo.LastMilestone)
                {
                    // Both animations start together, and the step ends when both have finished.
                    await Task.WhenAll(
                        achievementsLabel.ShowLastStarAnimationAsync(star, _parameters.StopToken),
                        achievementsLabel.ShowCompleteAnimationAsync(_parameters.StopToken));
                }
                else if (star == progressInfo.UnlockMilestone)
                {
                    await achievementsLabel.ShowKeyStarAnimationAsync(star, _parameters.StopToken);
                }
                else
                {
                    await achievementsLabel.ShowStarAnimationAsync(star, _parameters.StopToken);
                }
            }
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
