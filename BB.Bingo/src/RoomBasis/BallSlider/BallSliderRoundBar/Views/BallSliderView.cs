/*
 * Animates a horizontal row of bingo balls inside a clipped, masked container. Each new ball is
 * scaled and placed one step to the left of the newest ball. The whole placeholder node is then
 * shifted right by that step over the given duration, so the row slides and the new ball comes
 * into view, and afterwards only the newest eight balls are kept. Mode changes are sent as events
 * to the "ball_slider_states" state machine. CutOnBallsCount and ResetToDefault narrow or restore
 * the visible area relative to positions captured at construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Actions;
using ContentSystem;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views
{
    [SceneResource("builtin/bingo/bingo_game", "balls_slider#.object")]
    internal class BallSliderView : UiControl, IBallSliderView
    {
        /// <summary>
        /// After each slide completes, balls beyond this count are removed from the oldest end.
        /// </summary>
        private const int MaxBallsAmountInSlider = 8;

        #region Constants

        /// <summary>
        /// Start values recorded in the constructor; ResetToDefault writes them back and
        /// CutOnBallsCount measures from them, so repeated cuts do not add up.
        /// </summary>
        private readonly Vector2D _maskInitPosition;
        private readonly Vector2D _containerInitPosition;
        private readonly Rectangle _scissorRectangle;

        #endregion

        #region Fields

        private IFramePulse _framePulse;
        private ControlNode _ball_slider_states;
        private SpriteNode _balls_square;
        private ContainerNode _ball_spacing;
        private ContainerNode _ball_size;
        private RasterizerNode _slider_clip;
        private ContainerNode _item_container;
        private MaskTextureNode _ball_slider_mask;
        private ContainerNode _ball_slider_container;
        private ContainerNode _balls_placeholder;
        private readonly Queue<IBallView> _balls = new Queue<IBallView>();
        /// <summary>
        /// Width of one slide, recomputed for each ball in GetBallSpawnPosition and then used by
        /// the shift that follows.
        /// </summary>
        private Vector2D _shiftingStepVector = Vector2D.Zero;
        #endregion

        #region Constructors

        public BallSliderView(ContainerNode rootNode, IHierarchicContentManager contentManager)
                : base(rootNode, contentManager)
        {
            // These nodes are assigned in InitializeComponents, so that lookup must already have
            // run when this body executes.
            _maskInitPosition = _ball_slider_mask.TransformModel.Position;
            _containerInitPosition = _ball_slider_container.TransformModel.Position;
            _scissorRectangle = _slider_clip.RasterizerModel.Scissor;
        }

        #endregion

        #region Properties

        public ContainerNode ItemPlaceholder => _item_container;

        private bool IsSliderEmpty => _balls.Count == 0;

        /// <summary>
        /// Taken from the content on first use and cached after that.
        /// </summary>
        private IFramePulse FramePulse => _framePulse ?? (_framePulse = Content.GetFramePulse());

        #endregion

        #region Implementation of IBallSliderView

        public async Task AddBallAsync(IBallView ball, int durationMs, CancellationToken token)
        {
            // Scaling has to happen first because CalculateShiftStep reads the ball's scale.
            ball.Scale(_ball_size);
            // The spawn position is computed before Enqueue, so it is measured from the previous
            // newest ball and not from this one.
            ball.Content.TransformModel.Position = GetBallSpawnPosition(ball);
            _balls_placeholder.AddChild(ball);
            _balls.Enqueue(ball);

            // Shifts the placeholder rather than the ball, so every ball in the row moves together
            // by one step.
            await new ShiftObjectAction(_balls_placeholder, _shiftingStepVector, durationMs, Vector2D.LinearInterpolation).StartActionAsync(FramePulse, token);
            // On cancellation the extra balls are left in place and the method returns normally.
            if (token.IsCancellationRequested)
            {
                return;
            }

            ClearExtraBalls();
        }

        public void SetMode(BallsSliderMode mode)
        {
            // A mode other than Single or Multiply sends no event.
            switch (mode)
            {
                case BallsSliderMode.Single:
                    Ball_slider_states_Single();
                    break;
                case BallsSliderMode.Multiply:
                    Ball_slider_states_Mult();
                    break;
            }
        }

        public void CutOnBallsCount(int ballsCount)
        {
            // Example: a spacing width of 5, a ball size width of 40 and 2 balls give a spacing of
            // 10 and an offset of 40*2+10 = 90. The mask then moves 90 to the left, the container
            // moves 90 to the right, and the scissor loses 90 of its width.
            var ballSpacing = _ball_spacing.BoundingRect.Width * ballsCount;
            var ballsMaskOffset = _ball_size.BoundingRect.Width * ballsCount + ballSpacing;

            _ball_slider_mask.TransformModel.Position = new Vector2D(_maskInitPosition.X - ballsMaskOffset, _maskInitPosition.Y);
            // The container moves opposite to its parent mask, so the balls stay where they were
            // on screen while the mask edge moves.
            _ball_slider_container.TransformModel.Position = new Vector2D(_containerInitPosition.X + ballsMaskOffset, _containerInitPosition.Y);

            _slider_clip.RasterizerModel.Scissor = new Rectangle(
                    _scissorRectangle.Position(),
                    new Size(_scissorRectangle.Width - ballsMaskOffset, _scissorRectangle.Height));
        }

        public void ResetToDefault()
        {
            _ball_slider_mask.TransformModel.Position = _maskInitPosition;
            _ball_slider_container.TransformModel.Position = _containerInitPosition;
            _slider_clip.RasterizerModel.Scissor = _scissorRectangle;
        }

        #endregion

        private Vector2D GetBallSpawnPosition(IBallView ball)
        {
            _shiftingStepVector = CalculateShiftStep(ball);

            // Example with a step of 46: the first ball spawns at (-46, 0) and appears at the
            // origin once the placeholder has shifted by 46. The next ball spawns at (-92, 0), so
            // after the next shift it sits at the origin and the first ball sits 46 to the right.
            return (IsSliderEmpty ? Vector2D.Zero : _balls.Last().Content.TransformModel.Position) - _shiftingStepVector;
        }

        private Vector2D CalculateShiftStep(IBallView ball)
        {
            var ballWidth = ball.Content.BoundingRect.Width;
            var spacing = _ball_spacing.BoundingRect.Width;

            // The step is the ball's scaled width plus one spacing; for example, a width of 50 at
            // scale 0.8 with a spacing of 6 gives 46.
            return new Vector2D(ballWidth * ball.Content.TransformModel.Scale.X + spacing, 0);
        }

        private void ClearExtraBalls()
        {
            while (_balls.Count > MaxBallsAmountInSlider)
            {
                // Dequeue takes the oldest ball, which after all the shifts sits furthest along
                // the row.
                var ball = _balls.Dequeue();
                _balls_placeholder.RemoveChild(ball);
            }
        }

        #region State machine transitions funcs
        private void Ball_slider_states_Single()
        {
            _ball_slider_states.StateMachine.SendEvent("single");
        }

        private Task Ball_slider_states_Single_Async()
        {
            return SendEventAsync(_ball_slider_states, "single");
        }

        private void Ball_slider_states_Mult()
        {
            _ball_slider_states.StateMachine.SendEvent("mult");
        }

        private Task Ball_slider_states_Mult_Async()
        {
            return SendEventAsync(_ball_slider_states, "mult");
        }
        #endregion

        #region InitializeComponents

        protected override void InitializeComponents()
        {
            // Nodes are found by id; slider_clip, ball_slider_mask, ball_slider_container and
            // balls_placeholder are each nested in the one before, so they must be looked up in
            // this order.
            _ball_slider_states = _rootNode.FindById<ControlNode>("ball_slider_states");
            _balls_square = _ball_slider_states.FindById<SpriteNode>("balls_square");
            _ball_spacing = _ball_slider_states.FindById<ContainerNode>("ball_spacing");
            _ball_size = _ball_slider_states.FindById<ContainerNode>("ball_size");
            _slider_clip = _ball_slider_states.FindById<RasterizerNode>("slider_clip");
            _item_container = _ball_slider_states.FindById<ContainerNode>("item_container");
            _ball_slider_mask = _slider_clip.FindById<MaskTextureNode>("ball_slider_mask");
            _ball_slider_container = _ball_slider_mask.FindById<ContainerNode>("ball_slider_container");
            _balls_placeholder = _ball_slider_container.FindById<ContainerNode>("balls_placeholder");

            base.InitializeComponents();
        }
        #endregion
    }
}
