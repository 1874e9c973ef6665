/*
 * Adds vertical scrolling with inertia on top of a horizontal paginated scroll. Pointer events go
 * to the base first. Vertical drags move CurrentPosition.Y between 0 and the overflow height.
 * Releasing after a fast enough vertical drag subscribes OnUpdate to the frame pulse, which
 * reduces the speed each frame until the motion stops and reports that scrolling finished.
 */
using System;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Utils;

namespace BB.Features.Chef.External.TiersTablePopup.Tables
{
    internal class ChefMainTableScrollBehaviour : HorizontalPaginalScrollBehaviour
    {
        private const float AccelerationFadeOutValue = 0.8f;
        private readonly IFramePulse _framePulse;
        private float _accelerationY;
        private int _yMin;
        private int _yMax;

        public ChefMainTableScrollBehaviour(IFramePulse framePulse, IPaginator paginator, ISwipeHandler swipeHandler)
            : base(framePulse, paginator, swipeHandler)
        {
            _framePulse = framePulse;
        }

        public override void SetParams(in Size scrollSize, in Size contentSize)
        {
            _yMin = 0;
            // The overflow height bounds the offset: content 900 high in a 600-high scroll gives a
            // range of 0 to 300, and content shorter than the scroll gives 0 to 0.
            _yMax = Math.Max(_yMin, contentSize.Height - scrollSize.Height);
            base.SetParams(scrollSize, contentSize);
        }

        public override void Down(Vector2D position)
        {
            base.Down(position);

            UpdateVerticalPositionInternal(-position.Y);

            // Zeroing the speed makes any inertia still running stop on its next frame, because 0
            // is below the stop threshold.
            _accelerationY = 0f;
        }

        public override void Move(Vector2D position, float dx, float dy, float dt)
        {
            base.Move(position, dx, dy, dt);

            // Only drags that are more vertical than horizontal move the vertical offset.
            if (Math.Abs(dy) > Math.Abs(dx))
            {
                var result = MathHelper.Clamp(CurrentPosition.Y - dy, _yMin, _yMax);
                UpdateVerticalPositionInternal(result);
            }
        }

        public override void Up(Vector2D position, float dx, float dy, float dt)
        {
            base.Up(position, dx, dy, dt);

            // Removing the handler first keeps it from being subscribed twice when a new release
            // starts inertia.
            _framePulse.FramePulsate -= OnUpdate;

            _accelerationY = -dy;

            if (Math.Abs(dy) > 1)
            {
                _framePulse.FramePulsate += OnUpdate;
            }
        }

        public void UpdateVerticalPosition(float position, bool silentUpdate = false)
        {
            if (silentUpdate)
            {
                // A silent update skips OnChangePosition, so listeners are not told about the new
                // offset.
                CurrentPosition.Y = position;
            }
            else
            {
                UpdateVerticalPositionInternal(position);
            }
        }

        private void OnUpdate([NotNull] float time)
        {
            // The speed shrinks by a factor of 0.8 per frame: starting at 10, it falls below 0.05
            // after 24 frames.
            _accelerationY *= AccelerationFadeOutValue;
            var result = MathHelper.Clamp(CurrentPosition.Y + _accelerationY * time, _yMin, _yMax);
            UpdateVerticalPositionInternal(result);

            if (Math.Abs(_accelerationY) < 0.05f)
            {
                _framePulse.FramePulsate -= OnUpdate;
                OnScrollFinished();
            }
        }

        private void UpdateVerticalPositionInternal(float position)
        {
            CurrentPosition.Y = position;
            OnChangePosition(CurrentPosition);
        }
    }
}
