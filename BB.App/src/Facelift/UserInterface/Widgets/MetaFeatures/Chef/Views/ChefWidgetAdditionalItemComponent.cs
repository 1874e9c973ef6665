/*
 * Switches the widget's top indicator between the named states of the node with id
 * chef_top_indication_stm: pantry pass, chest, mission-completed chest, or empty.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    internal class ChefWidgetAdditionalItemComponent : IChefWidgetAdditionalItemComponent
    {
        private readonly IControlComponentHolder _additionalItemStates;

        public ChefWidgetAdditionalItemComponent(AbstractNode rootNode)
        {
            _additionalItemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("chef_top_indication_stm");
        }

        /// <summary>
        /// Every method selects one state of the same machine, so a later call replaces what an
        /// earlier one showed.
        /// </summary>
        public void ShowPantryPass()
        {
            _additionalItemStates.ToState("golden_pantry");
        }

        public void ShowChest()
        {
            _additionalItemStates.ToState("chest");
        }

        public void ShowMissionCompletedChest()
        {
            _additionalItemStates.ToState("mission");
        }

        /// <summary>
        /// The view calls this at the start of each update to clear the indicator.
        /// </summary>
        public void Reset()
        {
            _additionalItemStates.ToState("empty");
        }
    }
}
