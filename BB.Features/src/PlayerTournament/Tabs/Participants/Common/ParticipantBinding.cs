/*
 * Maps participant and separator view models to their row template views and supplies the pooled
 * cache those rows are taken from. The cache is built by a static helper because the base
 * constructor call needs it before any instance member can be used. Each pool's factory creates a
 * view through the tournament view factory. It reads the facade's theme, inflow type and style
 * configs at the moment a new row is created.
 */
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Tabs.Participants.Models;
using BB.Features.PlayerTournament.Tabs.Participants.Views;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using Core.Utils;
using Monosyne.MVC;

namespace BB.Features.PlayerTournament.Tabs.Participants.Common
{
    internal class ParticipantBinding : DataViewBinding
    {
        public ParticipantBinding(ITournamentFacade tournamentFacade, ITournamentViewFactory tournamentViewFactory)
            : base(CreateScrollItemCache(tournamentFacade, tournamentViewFactory))
        {
            // Each Bind pairs a view model type with the template view type that displays it, and
            // each of those view types has its own pool in the cache.
            Bind<ParticipantViewModel, ParticipantTemplateView>();
            Bind<SeparatorViewModel, SeparatorTemplateView>();
        }

        private static IScrollItemCache CreateScrollItemCache(ITournamentFacade tournamentFacade,
            ITournamentViewFactory tournamentViewFactory)
        {
            var scrollItemCache = new PooledScrollItemCache();
            scrollItemCache.RegisterPool<ParticipantTemplateView>(
                new ObjectPool<IScrollItem>(
                    () => tournamentViewFactory.CreateView<ParticipantTemplateView>(tournamentFacade.ThemeId,
                        tournamentFacade.InflowType, tournamentFacade.StyleConfigs), 6));
            scrollItemCache.RegisterPool<SeparatorTemplateView>(
                new ObjectPool<IScrollItem>(
                    () => tournamentViewFactory.CreateView<SeparatorTemplateView>(tournamentFacade.ThemeId,
                        tournamentFacade.InflowType, tournamentFacade.StyleConfigs), 3));
            return scrollItemCache;
        }
    }
}
