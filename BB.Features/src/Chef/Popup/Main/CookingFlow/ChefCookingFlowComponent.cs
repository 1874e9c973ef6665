/*
 * Drives the chef popup's cooking-flow visuals by switching named states on two scene nodes: one
 * state holder sets which layers draw on top, the other turns an input blocker over the kitchen on
 * or off. Both nodes are looked up once by id in the constructor, and every later call reuses
 * those references.
 */
using BB.MonosyneExt.Utils;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CookingFlow
{
    class ChefCookingFlowComponent: IChefLayerOrderAnimator, IChefKitchenInputLocker
    {
        private readonly IControlComponentHolder _layerOrderStates;
        private readonly IControlComponentHolder _inputBlockerStates;
        
        /// <summary>
        /// The given root must already contain nodes with the ids "order_container" and
        /// "input_blocker" when this is built.
        /// </summary>
        public ChefCookingFlowComponent(AbstractNode rootNode)
        {
            _layerOrderStates = rootNode.FindById<IControlComponentHolder>("order_container");
            _inputBlockerStates = rootNode.FindById<IControlComponentHolder>("input_blocker");
        }
        
        public void SetDefaultLayerOrder()
        {
            _layerOrderStates.ToState("default_order");
        }

        public void SetCookingLayerOrder()
        {
            _layerOrderStates.ToState("cooking");
        }

        public void SetHeaderOnTopLayerOrder()
        {
            _layerOrderStates.ToState("header_ontop");
        }

        public void Lock()
        {
            _inputBlockerStates.ToState("active");
        }
        
        public void Unlock()
        {
            _inputBlockerStates.ToState("inactive");
        }
    }
}
