/*
 * Builds the round summary view for a context. It creates the view, then attaches one component
 * from each injected component factory that reports itself available for the context. After that
 * it sets up the collection frame according to the city's collection type.
 */
using BB.Assets;
using BB.Bingo.Room.EndRound.RoundSummary.Common.Models;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Features.City.Models;
using BB.Features.Models.Rewards;
using BB.Features.RoundResults.View.Components;
using System.Collections.Generic;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal class RoundSummaryViewFactory : IRoundSummaryViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IRoundSummaryViewComponentFactory[] _componentFactories;

        public RoundSummaryViewFactory(IUiFactory uiFactory, IRoundSummaryViewComponentFactory[] componentFactories)
        {
            _componentFactories = componentFactories;
            _uiFactory = uiFactory;
        }

        public IRoundSummaryView Create(RoundSummaryContext context)
        {
            // Created through the UI factory before anything else, because components are created
            // against this view.
            var view = _uiFactory.Create<IRoundSummaryView>(true);
            // CreateComponents is an iterator, so the factories are only asked as SetComponents
            // walks the sequence, in the order of the injected array.
            view.SetComponents(CreateComponents(view, context));

            var cityInfo = context.CityInfo;
            // Cities whose collection type is Card get no frame and return right away, skipping
            // the name and level-up reward.
            if (cityInfo.CollectionType == CollectionType.Card)
            {
                view.HideFrame();
                return view;
            }

            // The frame is sized by the number of collection items. A level-up reward is placed in
            // it only when the city level info has one.
            view.ShowFrame(cityInfo.CollectionItems.Size);
            view.SetCityNameInFrame(cityInfo.Name);
            if (cityInfo.CityLevelInfo.TryGetReward(RewardType.LevelUp, out var cityLevelUpReward))
                view.SetRewardInFrame(cityLevelUpReward);

            return view;
        }

        private IEnumerable<IRoundResultViewComponent> CreateComponents(
            IRoundSummaryView view,
            RoundSummaryContext context)
        {
            foreach (var factory in _componentFactories)
            {
                if (factory.IsAvailable(context))
                {
                    yield return factory.Create(view, context);
                }
            }
        }
    }
}
