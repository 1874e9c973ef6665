/*
 * Info popup for the garden boosts, with result type Monosyne.Unit. The constructor finds the
 * "popup_states" holder and hands the "close_btn" node to the base popup's close handling.
 * ShowAsync and HideAsync return the holder's state-change task for the "show" and "hide" states,
 * so callers can await the transition.
 */
using Monosyne.Content;
using ContentSystem.Scenes;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;
using IControlComponentHolder = Monosyne.Scene.Components.IControlComponentHolder;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using AbstractButtonNode = Monosyne.Scene.V3.Widgets.AbstractButtonNode;
using BB.Assets;

namespace BB.Features.Chef.Popup.Garden.Boosts.InfoPopup {
    internal class ChefGardenBoostsInfoPopup : Popup<Monosyne.Unit>, IChefGardenBoostsInfoPopup {
        private readonly IControlComponentHolder _states;

        public ChefGardenBoostsInfoPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : 
            base(rootNode, contentManager) {
            _states = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
        }

        public System.Threading.Tasks.Task ShowAsync() {
            return _states.ToStateAsync("show");
        }

        public System.Threading.Tasks.Task HideAsync() {
            return _states.ToStateAsync("hide");
        }
    }
}
