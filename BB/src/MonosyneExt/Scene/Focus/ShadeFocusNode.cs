/*
 * Darkens the screen except for a round window over a target widget. A mask node holds the
 * blackout node. Each update places the mask at the target's center, scales it to the current
 * window diameter and passes the fade level to the blackout. FocusAsync animates the diameter and
 * the fade together, then marks the node focused.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Events.Filters;
using Monosyne.Extensions;
using Monosyne.Models;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.MonosyneExt.Scene.Focus
{
    public class ShadeFocusNode : ControlNode, IFocus
    {
        private readonly MaskTextureNode _mask;
        private readonly ShadeBlackoutNode _blackout;
        private float _windowDiameter;
        private float _fadeCoefficient;
        private ShadeFocusState _state;

        public ShadeFocusNode(Game game, MaskTextureNode mask) : base(game, RenderOrder.Above)
        {
            _blackout = new ShadeBlackoutNode(game);
            _mask = mask;
            _mask.AddChild(_blackout);
            AddChild(_mask);
            _state = ShadeFocusState.Init;
            // The blackout stays hidden until a focus starts; Update shows it in any state other
            // than Init.
            _blackout.Visible = false;

            EventFilters.Add(new FocusedNodeFilter(this));
        }

        public WidgetNode Target { get; set; }

        public bool IsFocused()
        {
            return _state == ShadeFocusState.Focused;
        }

        public bool IsInFocus(Point point)
        {
            return Target != null && Target.IsInPoint(point);
        }

        public override void Update(GameTime time, TransformModel transformModel, AbstractModel[] customModels)
        {
            _blackout.FadeCoefficient = _fadeCoefficient;
            _blackout.Visible = _state != ShadeFocusState.Init;
            // Target is read without a null check, so it must be set before this node is updated.
            _mask.TransformModel.Position = Target.GetWorldCenteredPosition();
            // This scales the mask so its width matches the window diameter. A 100-wide mask with
            // diameter 75 gets scale 0.75 on both axes.
            var scale = _windowDiameter / _mask.BoundingRect.Width;
            _mask.MaskModel.Scale = new Vector2D(scale, scale);
            base.Update(time, transformModel, customModels);
        }

        public async Task FocusAsync(float boundsMultiplier, float duration, float finalFade = 0.75f)
        {
            _state = ShadeFocusState.Focusing;
            var proj = Game.GetCurrentProjection();

            var animator = new Animator(FramePulse);
            // The window goes from the projection's bottom value to the multiplier times the
            // target's diagonal. A 30 by 40 target with multiplier 1.5 ends at 1.5 × 50 = 75.
            animator.LinearInterpolation(duration, proj.Bottom(), (float)(boundsMultiplier *
                Math.Sqrt(Math.Pow(Target.TouchableArea.Width, 2) + Math.Pow(Target.TouchableArea.Height, 2))),
                f => _windowDiameter = f, null);
            animator.Start();
            
            var fadeAnimator = new Animator(FramePulse);
            fadeAnimator.LinearInterpolation(duration, 0, finalFade, f => _fadeCoefficient = f, null);
            
            // Only the fade is awaited; both animators share the duration. Both are disposed once
            // the fade completes, and then the state becomes Focused.
            await fadeAnimator.AnimateAsync();
            
            animator.Dispose();
            fadeAnimator.Dispose();
            _state = ShadeFocusState.Focused;
        }
    }
}
