/*
 * Shows a feature inside a frame popup without an overlay, and shifts the popup content vertically
 * while the soft keyboard is open so that the node with id "LowestInputNode" is placed relative to
 * the keyboard's top edge. CreatePopupAsync stores the popup that the keyboard handler later
 * moves. OnDecorated subscribes to keyboard height changes and OnStop unsubscribes. The first
 * keyboard event that finds the node computes the offset and caches it, and later openings reuse
 * that offset.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.UI.ModelView;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.ScreenTracking;
using Core;
using Core.UI;
using Monosyne;
using Monosyne.Components;
using Monosyne.Graphics;
using Monosyne.Input;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Controller
{
    public class GenericMovableFeatureController : GenericFeatureControllerBase
    {
        private const string LowestInputNode = "LowestInputNode";
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly AbstractTouchTranslator _touchTranslator;
        /// <summary>
        /// Content Y before the first shift, restored when the keyboard closes.
        /// </summary>
        private float _initialContentPositionY;
        /// <summary>
        /// Cached content offset; a value within 1e-05 of zero means it is not computed yet.
        /// </summary>
        private float _initialPositionY;
        private IFrameFeaturedPopup _framePopup;

        public GenericMovableFeatureController(AbstractTouchTranslator touchTranslator,
            FeatureControllerParameters parameters, IComponentsBinder binder,
            IFeaturedViewProvider viewProvider, IShowPopupCommand showPopupCommand,
            IFeatureWorkflowProcessor featureWorkflowProcessor, IScreenTracker screenTracker,
            IActionsBinder actionsBinder, Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory)
            : base(parameters, binder, viewProvider, showPopupCommand, featureWorkflowProcessor, screenTracker, actionsBinder,
                bindingErrorHandlerFactory)
        {
            _showPopupCommand = showPopupCommand;
            _touchTranslator = touchTranslator;
        }

        private ISoftInput SoftInput => ViewContext.View.Game.Platform.SoftInput;

        protected override async Task<OperationResult<IFeaturedPopup>> CreatePopupAsync(
            System.Threading.CancellationToken token)
        {
            var popupResult =
                await _showPopupCommand.CreatePopupAsync<IFrameFeaturedPopup, bool>(ViewContext, token, OverlaySettings.NoOverlay);
            if (popupResult.IsCompleted)
            {
                // Kept so the keyboard handler can move this popup's content after creation.
                _framePopup = popupResult.Result;
                _framePopup.Title = Feature.DisplayName;
                _framePopup.Content.AddHideInputBehavior(_touchTranslator);
                return new OperationResult<IFeaturedPopup>(_framePopup);
            }
            return new OperationResult<IFeaturedPopup>();
        }

        /// <summary>
        /// Accepts every view, so no view is rejected here.
        /// </summary>
        protected override bool ValidateView(IContentView view, FeatureModel feature)
        {
            return true;
        }

        protected override void OnDecorated(IComponentsBindingContext bindingContext)
        {
            base.OnDecorated(bindingContext);
            SoftInput.KeyboardHeightChanged += OnKeyboardHeightChanged;
        }

        protected override void OnStop()
        {
            base.OnStop();
            SoftInput.KeyboardHeightChanged -= OnKeyboardHeightChanged;
        }

        private void OnKeyboardHeightChanged(int keyboardHeight)
        {
            // A height of zero or less means the keyboard closed.
            if (keyboardHeight > 0)
            {
                var positionY = GetNewPositionY(keyboardHeight);
                // GetNewPositionY returns exactly 1e-05 when the node is missing, so this check
                // skips the move in that case, and any computed offset (never positive) passes.
                if (positionY < 1e-05f)
                {
                    _framePopup.Content.TransformModel.PositionY = positionY;
                }
            }
            else if (Math.Abs(_initialContentPositionY) > 1e-05f)
            {
                _framePopup.Content.TransformModel.PositionY = _initialContentPositionY;
            }
        }

        private float GetNewPositionY(int keyboardHeight)
        {
            var focusedControl = _framePopup.Content.FindById<AbstractNode>(LowestInputNode);
            if (focusedControl == null)
            {
                // Sentinel value that the caller treats as "do not move".
                return 1e-05f;
            }

            // Computes only once; later keyboard heights reuse the first offset.
            if (Math.Abs(_initialPositionY) <= 1e-05f)
            {
                _initialContentPositionY = _framePopup.Content.TransformModel.Position.Y;

                // Converts the node's local position into world space through its parent's
                // transform.
                var globalYPosOfFocusedControl = focusedControl.Parent.CalculateLocalToWorld(focusedControl.TransformModel.Position).Y;
                var gameView = ViewContext.View.Game.Platform.GameView;
                var gameDisplayResolution = gameView.CurrentDisplayMode.Size;
                // Screen point at the keyboard's top edge, e.g. a 1920-pixel-high display with an
                // 800-pixel keyboard gives Y = 1120.
                var theNewPositionOfBottomOfTable = new Vector2D(0,
                    gameDisplayResolution.Height - keyboardHeight);
                var divisorProjection = ViewContext.View.Game.GetCurrentProjection();
                var divisorViewPort = ViewContext.View.Game.GetCurrentViewPort();
                // Maps that screen point into scene coordinates so it can be compared with the
                // node's world Y.
                var projectedBottomOfTable =
                    ProjectionHelpers.GetProjectionPoint(theNewPositionOfBottomOfTable, divisorProjection, divisorViewPort);

                _initialPositionY = projectedBottomOfTable.Y - globalYPosOfFocusedControl;

                // Forces a non-positive offset, e.g. a difference of 150 becomes -150, so the
                // content is always moved in the same direction.
                if (_initialPositionY > 0)
                {
                    _initialPositionY *= -1;
                }
            }
            return _initialPositionY;
        }
    }
}
