/*
 * Holds the powerup slots of the duel view. It lists the placeholder containers found by the
 * indexed id pattern starting at 0. It puts icon views into the slot matching each icon's Index,
 * toggles event blocking on the root node, and switches the blocking overlay between named states.
 */
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Views
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PvpPowerupsComponent : IPvpPowerupsComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly ContainerNode[] _placeholders;
        private readonly IControlComponentHolder _blockingOverlayStates;

        public PvpPowerupsComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
            // The slot count is fixed here, and PowerupsPlaceholdersCount reports it.
            _placeholders = rootNode.FindByIndexFormat<ContainerNode>("pu_ph{0}", 0).ToArray();
            _blockingOverlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pus_states");
        }
        public int PowerupsPlaceholdersCount => _placeholders.Length;

        /// <summary>
        /// iconView.Index must be between 0 and PowerupsPlaceholdersCount - 1, or the array access
        /// throws IndexOutOfRangeException. Set Index before adding.
        /// </summary>
        public void AddPowerupIcon(IPvpPowerupIconView iconView)
        {
            _placeholders[iconView.Index].AddChild(iconView);
        }

        /// <summary>
        /// The icon must be removed with the same Index it was added with, so Index must not change
        /// while the icon is attached.
        /// </summary>
        public void RemovePowerupIcon(IPvpPowerupIconView iconView)
        {
            _placeholders[iconView.Index].RemoveChild(iconView);
        }

        public void BlockEvents() => _rootNode.BlockEvents = true;

        public void UnblockEvents() => _rootNode.BlockEvents = false;

        /// <summary>
        /// Showing the overlay moves the state holder to "inactive", and hiding it moves it to
        /// "make_active". Callers should keep to this mapping rather than the state names.
        /// </summary>
        public void ShowBlockingOverlay() => _blockingOverlayStates.ToState("inactive");

        public void HideBlockingOverlay() => _blockingOverlayStates.ToState("make_active");
    }
}
