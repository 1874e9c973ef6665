/*
 * Controls one character figure on a dynamic-pattern card through two state holders. One holds its
 * look and facing: mode, left and right. The other holds its action: start or end of a move,
 * static, show, move and fast forward. The Character node is the one the card view adds to its
 * character layer. It shares the id "character_idle" with the look holder, so facing and mode
 * changes apply to the node that is placed on the card. Move and fast-forward states come back as
 * interval actions for the caller to sequence. Show is awaited as a task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
    internal class DynamicPatternCharacterView
        : UiControl, IDynamicPatternCharacterView
    {
        private readonly IControlComponentHolder _characterStatesHolder;
        private readonly IControlComponentHolder _characterActionStatesHolder;

        public DynamicPatternCharacterView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _characterStatesHolder = rootNode.FindById<IControlComponentHolder>("character_idle");
            _characterActionStatesHolder = rootNode.FindById<IControlComponentHolder>("character_action");
            Character = rootNode.FindById<AbstractNode>("character_idle");
        }

        public AbstractNode Character { get; }

        public void SetMode(int modeIndex)
        {
            // The mode index is put into the state name, so 2 selects "mode_2".
            _characterStatesHolder.ToStateSafe($"mode_{modeIndex}");
        }

        public void TurnCharacterLeft()
        {
            _characterStatesHolder.ToState("left");
        }

        public void TurnCharacterRight()
        {
            _characterStatesHolder.ToState("right");
        }

        public void SetStartMoveState()
        {
            _characterActionStatesHolder.ToState("start_move");
        }

        public void SetEndMoveState()
        {
            _characterActionStatesHolder.ToState("end_move");
        }

        public void SetStaticState()
        {
            _characterActionStatesHolder.ToState("static");
        }

        public async Task SetShowStateAsync(CancellationToken token)
        {
            // Completes when the "show" state switch finishes, or ends early through the token.
            await _characterActionStatesHolder.ToStateAsync("show", token);
        }

        public AbstractIntervalAction GetMoveAction()
        {
            // Returns the action without running it. The state changes only when the caller runs
            // the action.
            return _characterActionStatesHolder.ChangeStateAndWait("move");
        }

        public AbstractIntervalAction GetFastForwardAction()
        {
            return _characterActionStatesHolder.ChangeStateAndWait("fast_forward");
        }

        public void SetCharacterPosition(Vector2D position)
        {
            // Sets the local position, which matches the layer-local values from the card view's
            // GetCharacterLayerPosition.
            Character.TransformModel.Position = position;
        }
    }
}
