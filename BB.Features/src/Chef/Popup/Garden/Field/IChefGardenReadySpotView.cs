/*
 * Defines the view for a ready-to-collect spot, bound to ChefGardenReadySpot. Appear and collect
 * are returned as AbstractAction values. ToEmpty and ToStatic return nothing.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
    using BB.Assets;
    using BB.Features.Chef.Popup.Garden.Models;
    using Monosyne.Actions;

    internal interface IChefGardenReadySpotView : IChefGardenSpotView<ChefGardenReadySpot>
    {
        AbstractAction GetAppearAction();

        void AddIngredientView(IContentView view);

        AbstractAction GetCollectAction();

        void ToEmpty();

        void ToStatic();
    }
}
