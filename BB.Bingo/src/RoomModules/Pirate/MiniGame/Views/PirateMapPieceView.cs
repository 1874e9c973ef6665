/*
 * A map piece UI control whose "modes" states cover appearing, revealing and flying. The length of
 * the "flying" state is read once at construction, so callers can time movement to it.
 * GetFlyAction hands back that state change as an action for the caller to run.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views
{
    internal class PirateMapPieceView : UiControl, IPirateMapPieceView
    {
        [NotNull]
        private readonly IControlComponentHolder _mapStates;

        public PirateMapPieceView(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _mapStates = rootNode.FindById<IControlComponentHolder>("modes");

            // Read once here. Later changes to the "flying" state's length are not picked up.
            FlyAnimationDurationMs = _mapStates.FindStateDuration("flying");
        }

        public float FlyAnimationDurationMs { get; }

        public Task ShowAsync()
        {
            // Completes when the "appear" state's change completes. PirateItemSelectionComponent
            // awaits this task from PickMapPieceAsync.
            return _mapStates.ToStateAsync("appear");
        }

        public void Reveal()
        {
            _mapStates.ToState("reveal");
        }

        public AbstractAction GetFlyAction()
        {
            return _mapStates.ChangeStateAndWait("flying");
        }
    }
}
