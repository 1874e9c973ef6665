/*
 * Confirmation popup for removing a planted garden seed. The constructor binds the popup_states
 * control, the water count form and text, a rarity indicator and an ingredient image. It also
 * wires the close button, and the yes button with Unit.Nothing as its result. Initialize fills in
 * the content, while ShowAsync and HideAsync drive the popup_states transitions.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.RemoveSeedConfirmation {
    internal class RemoveSeedConfirmationPopup : Popup<Unit>, IRemoveSeedConfirmationPopup {
        private readonly IControlComponentHolder _states;
        private readonly AbstractTextRendererNode _waterCountTextNode;
        private readonly IControlComponentHolder _waterCountStates;
        private readonly RarityIndicator _rarityIndicator;
        private readonly ImageIndicator _image;

        public RemoveSeedConfirmationPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader, IPopupKeyboardSettings keyboardSettings): base(rootNode, contentManager) {
            _states = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _waterCountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("water_count_form");
            _waterCountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("count_times");
            _rarityIndicator = new RarityIndicator(rootNode, "rarity");
            _image = new ImageIndicator(rootNode, "ingr_plc", remoteResourceLoader);

            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn"));
            var buttonNode = rootNode.FindById<AbstractButtonNode>("btn_yes");
            HandleCloseButton(buttonNode, Unit.Nothing);
            // Enter only triggers the yes button when the keyboard settings ask for Enter to be
            // handled.
            buttonNode.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public Task ShowAsync() => _states.ToStateAsync("show");

        public Task HideAsync() => _states.ToStateAsync("hide");

        public void Initialize(ChefGardenPlantedSpot spot, IngredientModel ingredient, string imagePath) {
            // Picks the singular or plural wording. A WaterAmount of 1 selects single, and 0, 2 or
            // any other value selects plural.
            _waterCountStates.ToState(spot.WaterAmount == 1 ? "single" : "plural");
            // The number text comes from the same WaterAmount, so it stays consistent with the
            // wording state chosen above.
            _waterCountTextNode.SetText(spot.WaterAmount.ToCommaSeparatedString());
            _rarityIndicator.SetRarity(ingredient.Rarity);
            _image.SetPath(imagePath);
        }
    }
}
