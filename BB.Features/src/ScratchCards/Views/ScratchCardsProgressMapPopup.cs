/*
 * Popup holding a progress map. The "progression_map_cont" node hosts the map component and also
 * serves as the state holder. ShowAsync and HideAsync return that holder's transition tasks for
 * "open" and "close", so callers can await the map's own open and close animation. The close
 * button goes to the base popup's close handling.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ScratchCards.ProgressMap;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsProgressMapPopup : Popup<Unit>, IScratchCardsProgressMapPopup
    {
        private readonly IControlComponentHolder _mapStates;
        public ScratchCardsProgressMapPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<AbstractNode, IProgressMapComponent> progressMapComponentFactory) 
            : base(rootNode, contentManager)
        {
            _mapStates = rootNode.FindById<IControlComponentHolder>("progression_map_cont");
            // The same node is looked up twice, once as the state holder and once as the root
            // handed to the map factory.
            ProgressMapComponent = progressMapComponentFactory(rootNode.FindById("progression_map_cont"));
            
            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("btn_close"));
        }

        public IProgressMapComponent ProgressMapComponent { get; }
        public Task ShowAsync()
        {
            return _mapStates.ToStateAsync("open");
        }

        public Task HideAsync()
        {
            return _mapStates.ToStateAsync("close");
        }
    }
}
