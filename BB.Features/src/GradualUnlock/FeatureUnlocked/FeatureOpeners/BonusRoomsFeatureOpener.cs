/*
 * Answers one gradual-unlock feature. When asked to open it, it first points the shared
 * featured-dock settings at the bonus tab, then raises the expanded-dock request and returns a
 * completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners
{
    /// <summary>
    /// Opener matched only for bonus rooms: opens the expanded featured dock on the bonus tab.
    /// </summary>
    internal class BonusRoomsFeatureOpener : IGradualUnlockFeatureOpener
    {
        private readonly IFeaturedDocksSettings _featuredDocksSettings;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;

        public BonusRoomsFeatureOpener(IFeaturedDocksSettings featuredDocksSettings, FeaturedDockEventAggregator featuredDockEventAggregator)
        {
            _featuredDocksSettings = featuredDocksSettings;
            _featuredDockEventAggregator = featuredDockEventAggregator;
        }

        public bool CanOpen(GradualUnlockFeature feature)
        {
            return feature == GradualUnlockFeature.BonusRooms;
        }

        public Task OpenAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // The tab override goes in before the show request is raised, so whatever handles the
            // request can already read the bonus tab from the settings.
            _featuredDocksSettings.OverrideActiveTab(_featuredDocksSettings.BonusTabId);
            _featuredDockEventAggregator.ShowExpandedFeaturedDockRequested.Raise();
            return Task.CompletedTask;
        }
    }
}
