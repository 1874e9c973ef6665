/*
 * Builds the wheel progress component for the round summary whenever the context reports Wheel of
 * Offers progress as available. It creates the component through the UI factory. It picks the
 * tier-specific bar for cities with multiple collections, or the gold default otherwise. It then
 * seeds the bar on a 0 to 100 scale.
 */
using System;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary.Views;
using BB.Features.City;
using BB.Features.RoundResults.View.Components;
using BB.Features.WheelOfOffers.Models;
using BB.Bingo.Room.Round.Common;
using BB.Assets;
using JetBrains.Annotations;
using IRoundSummaryViewComponentFactory = BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.IRoundSummaryViewComponentFactory;

namespace BB.Bingo.RoomModules.WheelOfOffers.RoundSummary
{
    internal class WheelProgressRoundSummaryViewComponentFactory : IRoundSummaryViewComponentFactory

    {
        [NotNull] private readonly IUiFactory _uiFactory;
        [NotNull] private readonly Func<int, ICityFacade> _cityFacadeFactory;
        [NotNull] private readonly IBingoSession _bingoSession;

        public WheelProgressRoundSummaryViewComponentFactory(
            IUiFactory uiFactory,
            Func<int, ICityFacade> cityFacadeFactory,
            IBingoSession bingoSession)
        {
            _uiFactory = uiFactory;
            _cityFacadeFactory = cityFacadeFactory;
            _bingoSession = bingoSession;
        }

        public bool IsAvailable(RoundSummaryContext context)
        {
            return context.WooProgressInfo.IsAvailable;
        }

        public IRoundResultViewComponent Create(IRoundSummaryView view, RoundSummaryContext context)
        {
            IWheelProgressRoundSummaryComponent component = _uiFactory.Create<IWheelProgressRoundSummaryComponent>(true);
            ICityFacade cityFacade = _cityFacadeFactory(context.CityInfo.Id);
            WheelProgressModel model = context.WooProgressInfo.Data;

            // The smaller of MinValue and MaxValue becomes the starting value. For example, 40 and
            // 70 start at 40, while 80 and 70 start at 70.
            float currValue = model.MinValue <= model.MaxValue
                ? model.MinValue
                : model.MaxValue;

            // Whether to use tiers comes from the city facade, but the current tier itself comes
            // from the session.
            if(cityFacade.TiersInfo.HasMultipleCollections)
            {
                component.InitProgress(_bingoSession.TiersInfo.GetCurrentTier());
            }
            else
            {
                component.InitProgress();
            }

            // This must follow InitProgress, which chooses the bar that SetProgress writes to.
            component.SetProgress(0, currValue, 100);

            return component;
        }
    }
}
