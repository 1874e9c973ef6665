/*
 * Fills a deck card's two text labels for one featured city. The player count comes straight from
 * the model, and the collected/total figure comes from the city's current tier progress, which is
 * fetched through the facade factory for that city's id. Each label is searched for across the
 * card's views and left untouched when it is not found.
 */
using System;
using BB.Features.City;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks.Views;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Facelift.UserInterface.Featured.Deck
{
    class FeaturedDeckCardViewConfigurator : IFeaturedDeckCardViewConfigurator
    {
        private const string PlayersCountId = "players_count_text";
        private const string CollectedItemsId = "cards_count_text";

        /// <summary>
        /// Called with a city id on every Configure that finds the collected-items label; nothing
        /// is cached between calls.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacade;

        public FeaturedDeckCardViewConfigurator(Func<int, ICityFacade> cityFacade)
        {
            _cityFacade = cityFacade;
        }

        public void Configure(ICardView view, FeaturedCityModel city)
        {
            var playersTextNode = FindTextNodeById(view, PlayersCountId);
            var collectedItemsTextNode = FindTextNodeById(view, CollectedItemsId);

            if (playersTextNode != null)
            {
                playersTextNode.SetText(city.PlayersCount.ToString());
            }

            if (collectedItemsTextNode != null)
            {
                // The facade is only requested when the label exists, so a card without it never
                // reads tier data. A progress of 7 of 20 renders as "7/20".
                var tier = _cityFacade(city.Id).TiersInfo.GetCurrentTier();
                
                var progress = tier.GetCollectionProgress();
                var collectedCount = progress.CollectedCount;
                var totalCount = progress.TotalCount;

                collectedItemsTextNode.SetText($"{collectedCount}/{totalCount}");
            }
        }

        private static AbstractTextRendererNode FindTextNodeById(ICardView cardView, string id)
        {
            foreach (var node in cardView.Views)
            {
                var textNode = node.FindById<AbstractTextRendererNode>(id);

                if (textNode != null)
                {
                    return textNode;
                }
            }

            return null;
        }
    }
}
