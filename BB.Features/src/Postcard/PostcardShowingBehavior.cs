/*
 * Sets up the postcard popup's show and hide animations on top of the generic showing behavior. By
 * default the postcard is shown flying along a cubic Bezier curve from the initial point through
 * p1 and p2 to the projection's midpoint, while it rotates and scales up. By default it is hidden
 * by rotating, scaling down and moving back to the initial point. The Set*Transition methods
 * change the options and move settings for sideways slides, closing or play, and must run before a
 * show or hide is built. Each extra part attaches a temporary ControlNode whose frame pulse drives
 * an animator.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Postcard.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Postcard
{
    public class PostcardShowingBehavior : GenericShowingBehavior, IPostcardShowingBehavior
    {
        /// <summary>
        /// These postcard-specific flags are separate from the base ShowOptions and HideOptions.
        /// Only OnBuildShow and OnBuildHide read them.
        /// </summary>
        private PostcardBehaviorOptions _postcardShowOptions;
        private PostcardBehaviorOptions _postcardHideOptions;

        private const float InDuration = 500f;
        private const float OutDuration = 500f;

        private readonly Vector2D _initial;
        private readonly Vector2D _p1;
        private readonly Vector2D _p2;
        private readonly Vector2D _midpoint;
        /// <summary>
        /// Off-screen points at the midpoint's height. A midpoint of (400, 300) gives a left point
        /// of (-800, 300) and a right point of (1200, 300).
        /// </summary>
        private readonly Vector2D _leftHidden;
        private readonly Vector2D _rightHidden;

        public PostcardShowingBehavior(Vector2D initial, Vector2D p1, Vector2D p2, RectangleF projection)
        {
            _postcardShowOptions = PostcardBehaviorOptions.RotateIn | PostcardBehaviorOptions.BezierIn;
            _postcardHideOptions = PostcardBehaviorOptions.RotateOut;
            ShowOptions = ShowingBehaviorOptions.Fade | ShowingBehaviorOptions.Move |
                          ShowingBehaviorOptions.Scale | ShowingBehaviorOptions.Visibility;

           _midpoint = projection.GetMidpoint();
            // On show the scale grows from 0.2 to 1 with a circular ease-in. On hide it shrinks
            // back with the matching ease-out.
            ScaleInSettings = new ScaleSettings(InDuration, 0.2f, 1f, t => Circ.EaseIn(t, 0f, 1f));
            ScaleOutSettings = new ScaleSettings(OutDuration, 1f, 0.2f, t => Circ.EaseOut(t, 0f, 1f));
            MoveOutSettings = new MoveSettings(OutDuration, _midpoint, initial);

            _initial = initial;
            _p1 = p1;
            _p2 = p2;
            _leftHidden = new Vector2D(-2*_midpoint.X, _midpoint.Y);
            _rightHidden = new Vector2D(_midpoint.X + 2 * _midpoint.X, _midpoint.Y);
        }

        public void SetMoveRightTransition()
        {
            ShowOptions = ShowingBehaviorOptions.Fade | ShowingBehaviorOptions.Move;
            HideOptions = ShowingBehaviorOptions.Fade | ShowingBehaviorOptions.Scale;
            // OnBuildShow and OnBuildHide test only BezierIn, RotateIn and RotateOut. This flag
            // therefore adds no curve or rotation part, and the sideways move comes from the move
            // settings alone.
            _postcardShowOptions = _postcardHideOptions = PostcardBehaviorOptions.BezierOut;

            // The current popup leaves towards the left point and the incoming one enters from the
            // right point. SetMoveLeftTransition mirrors this.
            MoveOutSettings = new MoveSettings(OutDuration, _midpoint, _leftHidden);
            MoveInSettings = new MoveSettings(InDuration, _rightHidden, _midpoint);
        }

        public void SetMoveLeftTransition()
        {
            ShowOptions = ShowingBehaviorOptions.Fade | ShowingBehaviorOptions.Move;
            HideOptions = ShowingBehaviorOptions.Fade | ShowingBehaviorOptions.Scale;
            _postcardShowOptions = _postcardHideOptions = PostcardBehaviorOptions.BezierOut;

            MoveOutSettings = new MoveSettings(OutDuration, _midpoint, _rightHidden);
            MoveInSettings = new MoveSettings(InDuration, _leftHidden, _midpoint);
        }

        public void SetCloseTransition()
        {
            HideOptions = ShowingBehaviorOptions.Fade | ShowingBehaviorOptions.Scale | ShowingBehaviorOptions.Move;
            _postcardHideOptions = PostcardBehaviorOptions.RotateOut;

            MoveOutSettings = new MoveSettings(OutDuration, _midpoint, _initial);
        }
        public void SetPlayTransition()
        {
            // Hiding only fades here. The postcard flags lose their rotation bit, so no extra part
            // is added.
            HideOptions = ShowingBehaviorOptions.Fade;
            _postcardShowOptions = _postcardHideOptions = PostcardBehaviorOptions.BezierOut;
        }

        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            if ((_postcardShowOptions & PostcardBehaviorOptions.BezierIn) == PostcardBehaviorOptions.BezierIn)
            {
                builder.AddPart(CreateBezier(child, _p1, _p2));
            }
            if ((_postcardShowOptions & PostcardBehaviorOptions.RotateIn) == PostcardBehaviorOptions.RotateIn)
            {
                // The postcard turns from 180 to 360 during the show, which is half a turn that
                // ends upright.
                builder.AddPart(CreateRotation(child, InDuration, 180, 360));
            }
            // This runs on every show, whatever the flags are.
            SetActualBoundsForPostcard(child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            if ((_postcardHideOptions & PostcardBehaviorOptions.RotateOut) == PostcardBehaviorOptions.RotateOut)
            {
                builder.AddPart(CreateRotation(child, OutDuration, 0, 360));
            }
        }

        private IPartBehavior CreateBezier(IContentView child, Vector2D p1, Vector2D p2)
        {
            // The cast requires the child to be a PostcardPopup, and any other view throws
            // InvalidCastException.
            PostcardPopup postcard = (PostcardPopup) child;
            var animationNode = new ControlNode(child.Content.Game);
            var animator = new BB.MonosyneExt.Utils.Animator(animationNode.FramePulse);

            animator.LinearInterpolation(InDuration, 0f, 1f, r =>
            {
                // Squaring r makes the motion start slowly and speed up. At r = 0.5 the curve
                // parameter is 0.25.
                postcard.Transform.Position = BezierInterpolations.Cubic.CalculateBezierPoint(r*r, _initial, p1, p2,
                    _midpoint);
            });

            // The first delegate attaches the node that drives the animator, the second runs the
            // animation, and the third detaches the node and disposes it with the animator.
            return new PartBehavior(child.Content,
                () => child.AddChild(animationNode),
                () => animator.AnimateAsync(),
                () =>
                {
                    child.RemoveChild(animationNode);
                    animationNode.Dispose();
                    animator.Dispose();
                });
        }

        /// <summary>
        /// The bounding rectangle keeps its size and is centred on the midpoint. A 200 by 100
        /// postcard with a midpoint of (400, 300) gets an offset of (300, 250).
        /// </summary>
        private void SetActualBoundsForPostcard(IContentView postcard)
        {
            Size boundingSize = new Size(postcard.Content.BoundingRect.Width, postcard.Content.BoundingRect.Height);
            Vector2D boundingSizeOffset = new Vector2D(_midpoint.X - boundingSize.Width / 2f,
                _midpoint.Y - boundingSize.Height / 2f);
            postcard.Content.BoundingRect = new Rectangle(boundingSizeOffset, boundingSize);
        }

        private static IPartBehavior CreateRotation(IContentView child, float duration, int from, int to)
        {
            var postcard = (PostcardPopup) child;
            var animationNode = new ControlNode(child.Content.Game);
            var animator = new BB.MonosyneExt.Utils.Animator(animationNode.FramePulse);

            // The animator writes each interpolated value straight to the postcard's angle.
            animator.LinearInterpolation(duration, from, to, a => { postcard.Transform.Angle = a; });

            return new PartBehavior(child.Content,
                () => child.AddChild(animationNode),
                () => animator.AnimateAsync(),
                () =>
                {
                    child.RemoveChild(animationNode);
                    animationNode.Dispose();
                    animator.Dispose();
                });
        }
    }
}
