/*
 * A single teleport drawn on the board, identified by its source and destination tile indices and
 * animated by switching its "teleport_states" holder to "active".
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.SnakesAndLadders.Views.Teleports
{
    internal class TeleportView : UiControl, ITeleportView
    {
        private readonly IControlComponentHolder _teleportStates;
        
        public TeleportView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _teleportStates = rootNode.FindById<IControlComponentHolder>("teleport_states");
        }

        #region ITeleportView

        /// <summary>
        /// Settable and not read inside this class.
        /// </summary>
        public int SourceTileIndex { get; set; }
        public int DestinationTileIndex { get; set; }

        public AbstractIntervalAction GetMovementAction()
        {
            // Returns an interval action that changes to "active" and waits; the movement strategy
            // runs it in parallel with the meeple's jump.
            return _teleportStates.ChangeStateAndWait("active");
        }

        #endregion //ITeleportView
    }
}
