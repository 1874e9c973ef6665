/*
 * Declares a scrollable kitchen ingredient view that is data-bound to
 * ChefIngredientKitchenViewModel and owns disposables. It exposes a FlyFromNode, animates amount
 * updates from a new model, and toggles a tutorial highlight.
 */
using System.Threading.Tasks;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.UI.ModelView;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal interface IChefIngredientKitchenView
        : IContentView, IDisposableOwner, IDataView<ChefIngredientKitchenViewModel>, IScrollItem
    {
        AbstractNode FlyFromNode { get; }
        
        Task UpdateAmountWithAnimationAsync(ChefIngredientKitchenViewModel ingredient);
        
        Task ShowAsync();
        /// <summary>
        /// Show takes no order, but hide and both switch calls take an int order argument.
        /// </summary>
        Task HideAsync(int order);
        Task SwitchOnAsync(int order);
        Task SwitchOffAsync(int order);
        
        void TurnOnTutorialHighlight();
        void TurnOffTutorialHighlight();
    }
}
