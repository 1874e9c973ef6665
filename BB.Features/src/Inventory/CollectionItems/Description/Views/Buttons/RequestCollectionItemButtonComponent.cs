/*
 * Controls the request button in the collection items popup, its badge and the must-wait tooltip.
 * The constructor finds the "button_request_anim" container with its inner "button", plus the
 * "f_badge" and "tooltip_placeholder" nodes inside that button, and forwards clicks to OnClicked.
 * Show and Hide animate the container according to the stored position, and also show or hide the
 * injected IMustWaitTooltip. During a wait, ShowRequestWaitTooltip attaches that tooltip under the
 * placeholder, UpdateRequestTooltip pushes the remaining time into it, and HideRequestWaitTooltip
 * detaches it again.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Inventory.CollectionItems.Description.Views.Buttons
{
    public class RequestCollectionItemButtonComponent : ICollectionItemPopupButton
    {
        private readonly ControlNode _buttonRequestAnim;
        private readonly ButtonNode _buttonRequestAnimButton;
        private readonly ControlNode _buttonRequestAnimButtonFBadge;
        private readonly ContainerNode _tooltipPlaceholder;
        
        private readonly IMustWaitTooltip _requestTooltip;

        private CollectionButtonPosition _position;
        
        public event Action OnClicked = () => { };

        public RequestCollectionItemButtonComponent(ContainerNode rootNode,
            IPopupKeyboardSettings keyboardSettings,
            IMustWaitTooltip requestTooltip)
        {
            _buttonRequestAnim = rootNode.FindByIdAndVerify<ControlNode>("button_request_anim");
            _buttonRequestAnimButton = _buttonRequestAnim.FindByIdAndVerify<ButtonNode>("button");
            _buttonRequestAnimButton.Clicked += OnRequestClicked;
            // Passes keyboardSettings.HandleEnterKey as the condition for adding an Enter key
            // handler to the button.
            _buttonRequestAnimButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            _buttonRequestAnimButtonFBadge = _buttonRequestAnimButton.FindByIdAndVerify<ControlNode>("f_badge");
            _tooltipPlaceholder = _buttonRequestAnimButton.FindByIdAndVerify<ContainerNode>("tooltip_placeholder");
            _requestTooltip = requestTooltip;
        }

        /// <summary>
        /// When a request is available, the badge goes to "default"; when it is not, the badge goes
        /// to "show".
        /// </summary>
        public void ShowBadge(bool isRequestAvailable)
        {
            if (isRequestAvailable)
                RequestButtonToBadgeDefaultState();
            else
                RequestButtonToBadgeShowState();
        }

        public void SetPosition(CollectionButtonPosition position)
        {
            _position = position;
        }

        public void SetVisibility(bool isVisible)
        {
            _buttonRequestAnim.Visible = isVisible;
        }

        /// <summary>
        /// Left and None positions do not animate the container, but the tooltip is shown in every
        /// case.
        /// </summary>
        public void Show()
        {
            switch (_position)
            {
                case CollectionButtonPosition.Center:
                    RequestButtonToAnimCenterAppearState();
                    break;

                case CollectionButtonPosition.Right:
                    RequestButtonToAnimRightAppearState();
                    break;
            }

            _requestTooltip.Show();
        }

        /// <summary>
        /// None jumps straight to "hide", and Left leaves the container as it is. The tooltip is
        /// hidden regardless of position.
        /// </summary>
        public void Hide()
        {
            switch (_position)
            {
                case CollectionButtonPosition.None:
                    RequestButtonToAnimHideState();
                    break;

                case CollectionButtonPosition.Center:
                    RequestButtonToAnimCenterHideState();
                    break;

                case CollectionButtonPosition.Right:
                    RequestButtonToAnimRightHideState();
                    break;
            }

            _requestTooltip.Hide();
        }

        /// <summary>
        /// The button turns to "color" while the tooltip is attached. HideRequestWaitTooltip undoes
        /// both in reverse order: it detaches the tooltip first, then returns the button to "up".
        /// </summary>
        public void ShowRequestWaitTooltip()
        {
            RequestButtonToAnimButtonColor();
            _tooltipPlaceholder.AddChild(_requestTooltip);
        }

        public void HideRequestWaitTooltip()
        {
            _tooltipPlaceholder.RemoveChild(_requestTooltip);
            RequestButtonToAnimButtonUpState();
        }

        /// <summary>
        /// Only assigns Time on the tooltip; nothing here formats or checks the value.
        /// </summary>
        public void UpdateRequestTooltip(TimeSpan time)
        {
            _requestTooltip.Time = time;
        }
        
        /// <summary>
        /// Detaches only the click handler added in the constructor.
        /// </summary>
        public void Dispose()
        {
            _buttonRequestAnimButton.Clicked -= OnRequestClicked;
        }

        private void RequestButtonToAnimButtonUpState()
        {
            _buttonRequestAnimButton.ToState("up");
        }

        private void RequestButtonToAnimButtonColor()
        {
            _buttonRequestAnimButton.ToState("color");
        }

        /// <summary>
        /// Raises OnClicked with no state check, unlike the pass button, which can redirect clicks
        /// to its tooltip.
        /// </summary>
        private void OnRequestClicked()
        {
            OnClicked();
        }

        private void RequestButtonToAnimHideState()
        {
            _buttonRequestAnim.ToState("hide");
        }

        private void RequestButtonToAnimCenterAppearState()
        {
            _buttonRequestAnim.ToState("anim_center_appear");
        }

        private void RequestButtonToAnimRightAppearState()
        {
            _buttonRequestAnim.ToState("anim_right_appear");
        }

        private void RequestButtonToAnimCenterHideState()
        {
            _buttonRequestAnim.ToState("anim_center_hide");
        }

        private void RequestButtonToAnimRightHideState()
        {
            _buttonRequestAnim.ToState("anim_right_hide");
        }

        private void RequestButtonToBadgeDefaultState()
        {
            _buttonRequestAnimButtonFBadge.ToState("default");
        }

        private void RequestButtonToBadgeShowState()
        {
            _buttonRequestAnimButtonFBadge.ToState("show");
        }
    }
}
