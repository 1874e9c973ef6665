/*
 * Wraps the flying-dice animation node. It reads the duration of its "roll" state once at
 * construction, and GetFlyAction returns an action that switches to "roll" and waits for it. A
 * caller can use FlyDurationMs to time other steps against the flight.
 */
using Monosyne.Scene.V3;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.Dice.RoundSummary.Views
{
    public class DiceFlyingView : UiControl, IDiceFlyingView
    {
        private readonly IControlComponentHolder _flyStates;

        public DiceFlyingView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _flyStates = rootNode.FindById<IControlComponentHolder>("dice_roll");
            FlyDurationMs = _flyStates.FindStateDuration("roll");
        }

        public float FlyDurationMs { get; }

        public AbstractAction GetFlyAction() => _flyStates.ChangeStateAndWait("roll");
    }
}
