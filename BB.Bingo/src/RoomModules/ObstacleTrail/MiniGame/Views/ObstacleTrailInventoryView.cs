/*
 * Controls the inventory popup. It plays the show, hide, open, decrease and counter animations on
 * the "inventory_popup" state holder and sets the bag look on "modes". It also keeps one tool slot
 * for each indexed "tool_" node. The slots are built once in the constructor through the supplied
 * factory and keyed by their index, which SetToolsAmount and GetTool treat as the tool type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailInventoryView : UiControl, IObstacleTrailInventoryView
    {
        private readonly IControlComponentHolder _inventoryPopupStates;
        private readonly IControlComponentHolder _bagStates;

        private readonly Dictionary<int, IObstacleTrailInventoryToolComponent> _inventoryToolComponents;

        public ObstacleTrailInventoryView(ContainerNode rootNode, 
            IHierarchicContentManager contentManager, 
            Func<AbstractNode, IObstacleTrailInventoryToolComponent> inventoryToolComponentFactory) : base(rootNode, contentManager)
        {
            _inventoryPopupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("inventory_popup");
            _bagStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
            // Each indexed node becomes a slot component under the index FindIndexed reports for
            // it; the dictionary is never changed afterwards.
            _inventoryToolComponents = _rootNode.FindIndexed<AbstractNode>("tool_").ToDictionary(k => k.Key, v => inventoryToolComponentFactory(v.Value));
            FlyPoint = _rootNode.FindByIdAndVerify<AbstractNode>("fly_point");
        }

        public AbstractNode FlyPoint { get; }
        
        /// <summary>
        /// The bag count is part of the state name, so 2 selects "show_2". ChangeBagCounterAsync
        /// builds "anim_{n}" the same way.
        /// </summary>
        public Task ShowAsync(int bagAmount) => _inventoryPopupStates.ToStateAsync($"show_{bagAmount}");

        public Task HideAsync() => _inventoryPopupStates.ToStateAsync("hide");

        public void SetBagMode(int modeIndex) => _bagStates.ToState($"mode_{modeIndex}");

        /// <summary>
        /// For each entry, puts the matching slot in its static state and then adds the amount to
        /// that slot's current count rather than replacing it. A tool type with no slot throws
        /// KeyNotFoundException.
        /// </summary>
        public void SetToolsAmount(Dictionary<int, int> initialInventoryTools)
        {
            initialInventoryTools.ForEach((toolTypeAmount, i) =>
            {
                var toolView = _inventoryToolComponents[toolTypeAmount.Key];
                toolView.ToStaticState();
                toolView.ChangeToolAmount(toolTypeAmount.Value);
            });
        }

        /// <summary>
        /// Throws KeyNotFoundException for a tool type that had no "tool_" node.
        /// </summary>
        public IObstacleTrailInventoryToolComponent GetTool(int toolType) => _inventoryToolComponents[toolType];

        public Task DecreaseAsync(CancellationToken token) => _inventoryPopupStates.ToStateAsync("decrease", token);
        
        public Task AppearAsync(CancellationToken token) => _inventoryPopupStates.ToStateAsync("open", token);
        
        public Task ChangeBagCounterAsync(int bagAmount) => _inventoryPopupStates.ToStateAsync($"anim_{bagAmount}");
    }
}
