/*
 * Frames the garden ingredient content in a popup with a title and a close button. Setup places a
 * content view (a planting table or a removing page) into the content placeholder and shows the
 * ingredient's name as the title. When the content raises ButtonClicked, the popup closes through
 * DoClose. ShowAsync and HideAsync switch the "popup" control to its show or hide state and finish
 * when that transition task ends.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using Monosyne;
    using Monosyne.MVC;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using BB;
    using BB.Assets;
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Popup.Garden.Models;
    using BB.Features.Utils.Showing.Views;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Utils;
    using System.Threading.Tasks;

    internal class ChefGardenIngredientInfoPopup : Popup<ChefGardenSeed>, IChefGardenIngredientInfoPopup
    {
        private readonly ContainerNode _contentPlaceholder;
        private readonly AbstractTextRendererNode _titleText;
        private readonly IControlComponentHolder _popupStates;

        public ChefGardenIngredientInfoPopup(
            ContainerNode rootNode,
            Monosyne.Content.IHierarchicContentManager contentManager) : base(
            rootNode,
            contentManager)
        {
            _contentPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>(id: "content_plc");
            _titleText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(id: "tf_title");
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(id: "popup");

            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>(id: "close_btn"));
        }

        public void Setup(
            IChefGardenIngredientInfoContentView contentView,
            IngredientModel ingredient)
        {
            // The seed raised by the content's button is passed straight to DoClose.
            contentView.ButtonClicked += DoClose;
            _contentPlaceholder.AddChild(contentView);
            _titleText.SetText(ingredient.Name);
        }

        public Task ShowAsync() => _popupStates.ToStateAsync(state: "show");

        public Task HideAsync() => _popupStates.ToStateAsync(state: "hide");
    }
}
