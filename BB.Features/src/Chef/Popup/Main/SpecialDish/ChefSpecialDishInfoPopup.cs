/*
 * Popup that shows a special dish name, with its appearance driven by the "popup_states" state
 * holder. SetDishName fills the text node. ShowAsync and HideAsync switch to the show and hide
 * states and return the transition task. The close button and the back button both close it with a
 * Unit result.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.SpecialDish
{
    internal class ChefSpecialDishInfoPopup : BB.Assets.Popup<Unit>, IChefSpecialDishInfoPopup
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _dishNameTextNode;

        public ChefSpecialDishInfoPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _dishNameTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_dish_name");
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
        }

        public void SetDishName(string dishName)
        {
            _dishNameTextNode.SetText(dishName);
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        protected override CancelResult OnBackButton()
        {
            // Closing with Unit.Nothing ends the popup without a meaningful value, and returning
            // Cancel is this popup's answer to the back press.
            DoClose(Unit.Nothing);

            return CancelResult.Cancel;
        }
    }
}
