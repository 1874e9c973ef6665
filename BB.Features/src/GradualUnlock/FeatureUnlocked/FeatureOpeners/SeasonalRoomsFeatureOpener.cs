/*
 * Answers the seasonal-rooms unlock by raising the expanded-dock show request and handing back an
 * already completed task. Unlike the bonus opener, it writes no tab override into the
 * featured-dock settings.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners
{
    /// <summary>
    /// Opener matched only for seasonal rooms: opens the expanded featured dock, whose default tab is
    /// the seasonal one.
    /// </summary>
    internal class SeasonalRoomsFeatureOpener : IGradualUnlockFeatureOpener
    {
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;

        public SeasonalRoomsFeatureOpener(FeaturedDockEventAggregator featuredDockEventAggregator)
        {
            _featuredDockEventAggregator = featuredDockEventAggregator;
        }

        public bool CanOpen(GradualUnlockFeature feature)
        {
            return feature == GradualUnlockFeature.SeasonalRooms;
        }

        public Task OpenAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // The request is raised synchronously, so the returned task is complete as soon as it
            // goes out, and the token is never checked.
            _featuredDockEventAggregator.ShowExpandedFeaturedDockRequested.Raise();
            return Task.CompletedTask;
        }
    }
}
