/*
 * Gift center tutorial step: it shows a tooltip at the overlay node nfc_gift_placeholder, takes
 * the NfcMap modal game state, and highlights the gift center button under a fade. It then waits
 * for the next touch anywhere. A global input hook accepts every touch, records whether it landed
 * on the button and raises the close signal. After the highlight and the tooltip hide, the gift
 * center is opened only if that touch was on the button, and this happens while the modal state is
 * still held. The tooltip and analytics both use the fixed step index 7.
 */
using BB.Assets;
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.Features.GameStates;
using GameState = BB.Features.GameStates.GameState;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.UI;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Event = Monosyne.Events.Event;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public class MitzyTapOnGiftCenterStep : AbstractFocusStep<INewFriendsCenterMapGiftTutorialStepsContext, IOperationResult>
    {
        private const int TapOnGiftCenterStepIndex = 7;
        private readonly InputManager _inputManager;
        private readonly IGameStateManager _gameStateManager;
        private readonly string _highlightFingerId;

        private AbstractButtonNode _giftCenterButton;
        /// <summary>
        /// Set by OnPropagatingEvent when the closing touch lands on the button, and read only
        /// after the tooltip has played its hide state.
        /// </summary>
        private bool _isInButtonPoint;
        /// <summary>
        /// Kept as a field because ExecuteInternalAsync hides it and the disposable from
        /// CreateFinger takes it out of the scene.
        /// </summary>
        private IMapFriendsTutorialHighlightView _highlightView;
        private event Action TooltipClosed;

        public MitzyTapOnGiftCenterStep(
            TutorialStepId id,
            Func<int, string> tooltipNameFactory,
            InputManager inputManager,
            IGameStateManager gameStateManager,
            string highlightFingerId) 
            : base(id, tooltipNameFactory, new NavigationParams(true, true))
        {
            _highlightFingerId = highlightFingerId;
            _inputManager = inputManager;
            _gameStateManager = gameStateManager;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(INewFriendsCenterMapGiftTutorialStepsContext context)
        {
            _giftCenterButton = context.GiftCenterButton;
            var overlayPositionSource = GetOverlayPositionSource(TapOnGiftCenterStepIndex, context);

            var (tooltip, tooltipDisposable) = CreateAndAddTooltip(TapOnGiftCenterStepIndex, overlayPositionSource, context);
            
            context.Analytics.SendNfcMapTutorialStepStartedImpression(TapOnGiftCenterStepIndex);

            var fade = context.GetOrCreateFade();
            // If the modal state cannot be taken, for example because the step was stopped, the
            // finger is skipped and only the tooltip and the fade are removed.
            var modalStateResult = await _gameStateManager.WaitAndSetModalStateAsync(GameState.NfcMap, context.Controller.StopToken);
            if (modalStateResult.IsCompleted)
            {
                // The outer resources stay in place until after OpenGiftCenter runs, so the gift
                // center opens while the modal state is held and the tooltip is still excluded
                // from the fade.
                using (tooltipDisposable)
                using (modalStateResult.Result)
                using (fade.AddExclusions(new RegularExclusion(tooltip.Content)))
                {
                    using (TrackPropagatingEvent())
                    using (fade.AddExclusions(new WidgetExclusion(_giftCenterButton, rendered: false)))
                    using (CreateFinger(context, _giftCenterButton))
                    {
                        await TaskUtils.FromEventSafe(a => TooltipClosed += a, a => TooltipClosed -= a, context.Controller.StopToken);
                        // The highlight hides while the finger and input hook are still active;
                        // leaving this block then unhooks input and puts the button back in its
                        // parent.
                        await _highlightView.HideAsync();
                    }

                    // The tooltip animates to its hide state here and is disposed later by the
                    // outer using.
                    await tooltip.Content.FindByIdAndVerify<IControlComponentHolder>("tooltip").ToStateAsync("hide");
                    if (_isInButtonPoint)
                    {
                        context.OpenGiftCenter();
                    }
                }
            }
            else
            {
                tooltipDisposable.Dispose();
            }

            context.RemoveFade();

            return OperationResult.Completed;
        }

        /// <summary>
        /// Overrides the base source so the position comes from a node in the overlay scene, read
        /// each time the function is called.
        /// </summary>
        protected override Func<Vector2D> GetOverlayPositionSource(int stepIndex, INewFriendsCenterMapGiftTutorialStepsContext context)
        {
            var overlayTarget = context.OverlayScene.FindById("nfc_gift_placeholder");
            return () => TutorialSceneUtils.GetWorldPosition(overlayTarget);
        }

        private IDisposable CreateFinger(INewFriendsCenterMapGiftTutorialStepsContext context, AbstractButtonNode button)
        {
            var parent = (ContainerNode) button.Parent;
            button.RemoveFromParent();
            
            // Moves the button's offset onto the highlight content. A button at (120, 40) becomes
            // (0, 0) inside a placeholder at (0, 0), and the content is moved to (120, 40). The
            // disposable puts the button back in its old parent at (120, 40).
            var initialButtonPosition = button.TransformModel.Position;
            _highlightView = context.CreateView<IMapFriendsTutorialHighlightView>(_highlightFingerId);
            button.TransformModel.Position = Vector2D.Zero;
            _highlightView.Placeholder.TransformModel.Position = Vector2D.Zero;
            _highlightView.Placeholder.AddChild(button);
            parent.AddChild(_highlightView);
            _highlightView.Content.TransformModel.Position = initialButtonPosition;
            var highlightDisposable = MapTutorialUtils.Highlight(context, _highlightView.Content, true);

            return new DisposableSource(() =>
            {
                highlightDisposable.Dispose();
                _highlightView.Placeholder.RemoveChild(button);
                parent.RemoveChild(_highlightView, ComponentRemoveMode.LeaveNoSideEffect);
                parent.AddChild(button);
                button.TransformModel.Position = initialButtonPosition;
            });
        }

        private IDisposable TrackPropagatingEvent()
        {
            _inputManager.PropagatingEvent += OnPropagatingEvent;

            return new DisposableSource(() =>
            {
                _inputManager.PropagatingEvent -= OnPropagatingEvent;
            });
        }

        private void OnPropagatingEvent(Event @event)
        {
            if (@event is TouchEvent touchEvent)
            {
                // Every touch is accepted and closes the tooltip; only its location decides
                // whether the gift center is opened afterwards.
                @event.Accept();
                if (_giftCenterButton.IsInPoint(touchEvent.Touch.Location))
                {
                    _isInButtonPoint = true;
                }

                TooltipClosed?.Invoke();
            }
        }
    }
}
