/*
 * Gives the cities info container a parallax shift. HandleOffsetChange moves it by a quarter of
 * each scroll offset, clamped to a band of 1% of the view width either side of its starting X.
 * SetInitialPosition then eases it back to the start over 500 ms, driven by a frame-pulse handler.
 * HandleOffsetChange cancels any ease-back in progress, and Dispose removes the handler.
 */
using System;
using BB.MonosyneExt;
using System.Linq;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.App.Facelift.World.Islands.Views
{
    internal class IslandCityParallaxControl : IIslandCityParallaxControl, IDisposable
    {
        private const float InfoContainerMoveBackDurationMs = 500f;
        private const float InfoContainerDisplacementFactor = 0.01f;
        private const float InfoContainerDisplacementOffsetModifier = 0.25f;

        private readonly IIslandView _view;
        private readonly ContainerNode _infoContainer;
        private readonly float _initialPositionX;
        private readonly IFramePulse _pulse;

        private float _dt;
        private float _dx;


        public IslandCityParallaxControl(IIslandView view)
        {
            _infoContainer = view.Content.FindByIdAndVerify<ContainerNode>("cities_info_container");
            _initialPositionX = _infoContainer.TransformModel.Position.X;
            // The frame pulse comes from the first visible ControlNode in the content. First
            // throws if there is none, so one must be visible when this is built.
            _pulse = view.Content.FindByType<ControlNode>().First(c => !c.Hidden).FramePulse;
            _view = view;
        }


        public void HandleOffsetChange(float offset)
        {
            _pulse.FramePulsate -= OnFramePulsate;
            
            // For example, a 1000-wide view gives a margin of 10. An offset of 20 moves the
            // container by 5, and the result stays within the initial X ± 10.
            float offsetMargin = _view.Bounds.Width * InfoContainerDisplacementFactor;
            float nextPositionX = _infoContainer.TransformModel.PositionX + offset * InfoContainerDisplacementOffsetModifier;
            nextPositionX = MathHelper.Clamp(nextPositionX, _initialPositionX - offsetMargin, _initialPositionX + offsetMargin);
            _infoContainer.TransformModel.PositionX = nextPositionX;
        }


        public void SetInitialPosition()
        {
            _pulse.FramePulsate -= OnFramePulsate;
            _dt = 0f;
            // _dx is the distance still to travel, so the ease-back starts from wherever the
            // container currently is. Removing the handler first keeps it from being subscribed
            // twice.
            _dx = _initialPositionX - _infoContainer.TransformModel.PositionX;
            _pulse.FramePulsate += OnFramePulsate;
        }


        public void Dispose()
        {
            _pulse.FramePulsate -= OnFramePulsate;
        }

        
        /// <summary>
        /// Elapsed time is accumulated and divided by 500, so dt is taken as milliseconds. The
        /// start value, initial minus _dx, is the position at the moment SetInitialPosition ran.
        /// Once t reaches 1 the container snaps to its initial X and the handler removes itself.
        /// </summary>
        private void OnFramePulsate(float dt)
        {
            _dt += dt;
            float currentT = _dt / InfoContainerMoveBackDurationMs;
            
            if (currentT < 1f)
            {
                _infoContainer.TransformModel.PositionX = Circ.EaseOut(currentT, _initialPositionX - _dx, _dx);
            }
            else
            {
                _infoContainer.TransformModel.PositionX = _initialPositionX;
                _pulse.FramePulsate -= OnFramePulsate;
            }
        }
    }
}
