/*
 * Room-points tile on the round summary, loaded from a scene resource. It finds the text, the
 * control, the progress bar and the bar's tile by id and serves them through
 * IRoomPointsViewComponent, which IncreaseRoomPointsAction uses to tween the bar and label.
 * SetProgress sets the bar and percent label directly, and the blink methods send win or
 * enlarge-blink events to the control's state machine.
 */
namespace BB.Features.RoundResults.View.Components
{
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.MonosyneExt;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;

    [SceneResource("builtin/bingo/round_summary", "prize_component.object")]
    public class RoomPointsViewComponent : UiControl, IRoomPointsViewComponent
    {
        #region Nodes

        private BitmapTextNode _prize_text;

        private ControlNode _prize;

        private ProgressBarNode _progress_prize;

        private TileNode _progress;

        #endregion

        #region Standard Methods

        public RoomPointsViewComponent(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) { }

        #endregion

        public ProgressBarNode ProgressBar => _progress_prize;

        public BitmapTextNode RewardTextNode => _prize_text;

        public Vector2D RewardPosition => _prize.TransformModel.WorldTransform.Position;

        public ContainerNode RewardPlaceholder => _prize;

        /// <summary>
        /// The flag is ignored; both cases send the win event.
        /// </summary>
        public void ShowBlink(bool isDauble) => Prize_Win();

        public void ShowEnlargeBlink() => Prize_BlinkEnlarge();

        /// <summary>
        /// The bar's range is 0 to max with current as its value. The label truncates, so 2 of 3
        /// gives 66%; max must be above zero for a meaningful percent.
        /// </summary>
        public void SetProgress(float current, float max)
        {
            ProgressBar.Numeric.SetValues(0F, current, max);
            int percent = (int) (current / max * 100F);
            RewardTextNode.SetText($"{percent}%");
        }

        #region State Machine

        private void Prize_Default() => _prize.StateMachine.SendEvent("default");

        private Task Prize_Default_Async() => SendEventAsync(_prize, "default");

        private void Prize_Blink() => _prize.StateMachine.SendEvent("blink");

        private Task Prize_Blink_Async() => SendEventAsync(_prize, "blink");

        private void Prize_BlinkEnlarge() => _prize.StateMachine.SendEvent("blink_enlarge");

        private Task Prize_BlinkEnlarge_Async() => SendEventAsync(_prize, "blink_enlarge");

        private void Prize_Win() => _prize.StateMachine.SendEvent("win");

        private Task Prize_Win_Async() => SendEventAsync(_prize, "win");

        #endregion

        protected override void InitializeComponents()
        {
            _prize_text     = _rootNode.FindById<BitmapTextNode>("prize_text");
            _prize          = _rootNode.FindById<ControlNode>("prize");
            // The bar is looked up under the prize control and the tile under the bar, so the
            // scene object must keep this nesting.
            _progress_prize = _prize.FindById<ProgressBarNode>("progress_prize");
            _progress       = _progress_prize.FindById<TileNode>("progress");

            base.InitializeComponents();
        }
    }
}
