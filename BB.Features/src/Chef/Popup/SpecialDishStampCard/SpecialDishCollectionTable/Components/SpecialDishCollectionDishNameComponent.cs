/*
 * Shows or hides a dish name label by switching the state holder found under "dish_name_control";
 * both nodes are looked up once, at construction. Show writes the text before switching to "show",
 * so the label appears with the new name.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Components
{
    internal class SpecialDishCollectionDishNameComponent : ISpecialDishCollectionDishNameComponent
    {
        private readonly IControlComponentHolder _dishNameStates;
        private readonly TextRendererNode _dishNameText;

        public SpecialDishCollectionDishNameComponent(ContainerNode rootNode)
        {
            _dishNameStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dish_name_control");
            _dishNameText = rootNode.FindByIdAndVerify<TextRendererNode>("dish_name");
        }

        public void Show(string name)
        {
            _dishNameText.SetText(name);
            _dishNameStates.ToState("show");
        }

        public void Hide() => _dishNameStates.ToState("hide");
    }
}
