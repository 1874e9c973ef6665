/*
 * A popup whose root follows a supplied world position every frame and which closes with no value
 * once its continue button is clicked and the hide state finishes. It subscribes to the frame
 * pulse and the button in the constructor and unsubscribes on dispose; back button requests are
 * refused.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;

namespace BB.Features.Tutorial.Views
{
    public class TutorialTooltip : Popup<Unit>, ITutorialTooltip
    {
        private readonly IControlComponentHolder _tooltip;
        private readonly ButtonNode _closeButton;

        private readonly IFramePulse _pulse;
        /// <summary>
        /// Until a source is set, the tooltip is placed at the world origin.
        /// </summary>
        private Func<Vector2D> _positionSource = () => Vector2D.Zero;

        public TutorialTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _tooltip = rootNode.FindById<IControlComponentHolder>("tooltip");
            _closeButton = rootNode.FindById<ButtonNode>("btn_continue");
            _pulse = _tooltip.FramePulse;

            _pulse.FramePulsate += UpdatePosition;
            // The continue button is optional; without it the tooltip has no click handler to
            // close itself.
            if (_closeButton != null)
            {
                _closeButton.Clicked += ContinueBtnOnClicked;
            }
        }

        public void SetPositionSource(Func<Vector2D> source)
        {
            _positionSource = source;
        }

        public Task HideAsync()
        {
            return _tooltip.ToStateAsync("hide");
        }

        private void UpdatePosition(float a)
        {
            // The source gives a world position, so it is converted to parent-local coordinates
            // before being assigned.
            _rootNode.TransformModel.Position = _rootNode.Parent.CalculateWorldToLocal(_positionSource());
        }

        protected override CancelResult OnBackButton()
        {
            return CancelResult.Prevented;
        }

        /// <summary>
        /// The popup closes only after the hide transition completes.
        /// </summary>
        private async void ContinueBtnOnClicked()
        {
            await HideAsync();
            DoClose(Unit.Nothing);
        }

        protected override void OnDispose()
        {
            _pulse.FramePulsate -= UpdatePosition;
            if (_closeButton != null)
            {
                _closeButton.Clicked -= ContinueBtnOnClicked;
            }
            base.OnDispose();
        }
    }
}
