/*
 * Manages the powerup slot area of a duel layout: placeholder containers found by index, a
 * dictionary of icon views keyed by their Index, and a state holder for the overlay and appear
 * animations. Setup must run before any other member, since every method uses the nodes it
 * resolves. Each icon is attached to the placeholder at its Index, so Index must be below
 * PowerupsPlaceholdersCount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Duel.Layout;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    internal class PvpPowerupsComponent : IPvpPowerupsComponent
    {
        private readonly string _containerNodeId;
        private IControlComponentHolder _powerupsStates;
        private readonly IDictionary<int, IPvpPowerupIconView> _icons = new Dictionary<int, IPvpPowerupIconView>();
        private ContainerNode[] _placeholders;
        private ContainerNode _rootNode;

        public PvpPowerupsComponent(string containerNodeId)
        {
            _containerNodeId = containerNodeId;
        }

        public int PowerupsPlaceholdersCount => _placeholders.Length;

        public AbstractNode Content => _rootNode;

        public void Setup(ContainerNode duelRootNode)
        {
            _rootNode = duelRootNode.FindByIdAndVerify<ContainerNode>(_containerNodeId);
            // Placeholders are collected from the pu_ph{0} id pattern, and an icon's Index selects
            // its entry in this array.
            _placeholders = _rootNode.FindByIndexFormat<ContainerNode>("pu_ph{0}").ToArray();
            _powerupsStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("pus_states");
        }

        public void AddPowerupIcon(IPvpPowerupIconView iconView)
        {
            var index = iconView.Index;
            // Dictionary.Add throws on a duplicate Index, so a slot cannot hold two registered
            // icons. The entry is added before the node is attached to its placeholder.
            _icons.Add(index, iconView);
            _placeholders[index].AddChild(iconView);
        }

        public void RemovePowerupIcon(IPvpPowerupIconView iconView)
        {
            var index = iconView.Index;
            // Removing an index that is not registered leaves the dictionary unchanged, but the
            // placeholder is still asked to remove the child.
            _icons.Remove(index);
            _placeholders[index].RemoveChild(iconView, ComponentRemoveMode.Safe);
        }

        public void BlockEvents()
        {
            // Blocks input for the whole container, which covers every icon placed under it.
            _rootNode.BlockEvents = true;
        }

        public void UnblockEvents()
        {
            _rootNode.BlockEvents = false;
        }

        public void ShowBlockingOverlay()
        {
            _powerupsStates.ToState("inactive");
        }

        public void HideBlockingOverlay()
        {
            _powerupsStates.ToState("make_active");
        }

        public IPvpPowerupIconView GetPowerupIcon(int index)
        {
            // Throws KeyNotFoundException for an index with no registered icon.
            return _icons[index];
        }

        public Task ShowAsync()
        {
            // Waits for every registered icon's appear animation and the container's appear state
            // together; with no icons, only the container animation is awaited.
            return Task.WhenAll(_icons.Values.Select(icon => icon.ShowAsync()).Append(_powerupsStates.ToStateAsync("appear")));
        }
    }
}
