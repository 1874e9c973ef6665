/*
 * Wraps one summary item whose flight is its asset's anim state. The duration is read once in the
 * constructor, and the fly action switches the item holder to that state and waits. Callers can
 * therefore schedule by FlyDurationMs and then run the action.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Blast.RoundSummary.Views
{
    internal class BlastSummaryItemView : UiControl, IBlastSummaryItemView
    {
        private readonly IControlComponentHolder _itemStates;

        public BlastSummaryItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item");
            // The flight lasts as long as the asset's "anim" state.
            FlyDurationMs = _itemStates.FindStateDuration("anim");
        }

        public float FlyDurationMs { get; }

        public AbstractAction GetFlyAction()
        {
            return _itemStates.ChangeStateAndWait("anim");
        }
    }
}
