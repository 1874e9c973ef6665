/*
 * Container view that collects ingredient summary views and returns AbstractAction values for its
 * Appear and Hide steps.
 */
using BB.Assets;
using Monosyne.Actions;

namespace BB.Features.Chef.External.RoomModule.RoundSummary.Views;

public interface IChefIngredientsView : IContentView
{
    void AddIngredient(IChefIngredientSummaryView chefIngredientSummaryView);

    AbstractAction Appear();

    AbstractAction Hide();
}
