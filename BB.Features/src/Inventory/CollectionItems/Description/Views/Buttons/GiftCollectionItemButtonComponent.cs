/*
 * Shows and hides the gift button and the no-gift text in the collection items popup, and turns
 * input on the gift button into events. The constructor finds the "button_gift" container, its
 * inner "button" with the "txt_gift" label, and the separate "text_no_gift" node, then subscribes
 * to the button's EventOccured. SetViewMode and SetPosition only store values. Show and Hide read
 * the view mode first and then the position to pick animation states. In MoreGift mode, input
 * raises OnShowTooltip; in every other mode it raises OnClicked.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Inventory.CollectionItems.Description.Views.Buttons
{
    public class GiftCollectionItemButtonComponent : ICollectionItemPopupButton
    {
        /// <summary>
        /// Label texts for the GiftForFree and GiftToFriend modes. MoreGift sets no text, so the
        /// label keeps its last value.
        /// </summary>
        private const string ForFree = "For Free!";
        private const string ToAFriend = "to a Friend";
        
        private readonly ControlNode _buttonGift;
        private readonly ButtonNode _buttonGiftButton;
        private readonly BitmapTextNode _txtGift;
        private readonly ControlNode _textNoGift;

        private CollectionButtonPosition _position;
        private GiftButtonViewMode _viewMode;

        public event Action OnClicked = () => { };
        /// <summary>
        /// Raised instead of OnClicked while the view mode is MoreGift.
        /// </summary>
        public event Action OnShowTooltip = () => { };

        public GiftCollectionItemButtonComponent(ContainerNode rootNode)
        {
            _buttonGift = rootNode.FindByIdAndVerify<ControlNode>("button_gift");
            _buttonGiftButton = _buttonGift.FindByIdAndVerify<ButtonNode>("button");
            _txtGift = _buttonGiftButton.FindByIdAndVerify<BitmapTextNode>("txt_gift");
            _textNoGift = rootNode.FindByIdAndVerify<ControlNode>("text_no_gift");
            
            _buttonGiftButton.EventOccured += GiftOnEventOccured;
        }

        public void Dispose()
        {
            _buttonGiftButton.EventOccured -= GiftOnEventOccured;
        }

        public void SetPosition(CollectionButtonPosition position)
        {
            _position = position;
        }

        public void SetViewMode(GiftButtonViewMode viewMode)
        {
            _viewMode = viewMode;
        }

        /// <summary>
        /// Modes other than the four handled ones jump the button to "hide" and the text to
        /// "hidden", with no animation.
        /// </summary>
        public void Show()
        {
            switch (_viewMode)
            {
                case GiftButtonViewMode.GiftToFriend:
                    ShowGiftToFriend();
                    break;

                case GiftButtonViewMode.MoreGift:
                    ShowMoreGift();
                    break;

                case GiftButtonViewMode.GiftForFree:
                    ShowGiftForFree();
                    break;

                case GiftButtonViewMode.Text:
                    ShowText();
                    break;
                
                default:
                    GiftButtonToHideState();
                    NoGiftTextToHiddenState();
                    break;
            }
        }
        
        /// <summary>
        /// Unlike Show, there is no default branch: any other view mode leaves both nodes as they
        /// are.
        /// </summary>
        public void Hide()
        {
            switch (_viewMode)
            {
                case GiftButtonViewMode.GiftToFriend:
                case GiftButtonViewMode.MoreGift:
                case GiftButtonViewMode.GiftForFree:
                    HideGift();
                    break;

                case GiftButtonViewMode.Text:
                    NoGiftTextToAnimHideState();
                    break;
            }
        }
        
        public void SetVisibility(bool isVisible)
        {
            _buttonGift.Visible = isVisible;
        }

        /// <summary>
        /// Only Left and Center have hide animations; any other position keeps the current button
        /// state.
        /// </summary>
        private void HideGift()
        {
            switch (_position)
            {
                case CollectionButtonPosition.Left:
                    GiftButtonToAnimLeftHideState();
                    break;

                case CollectionButtonPosition.Center:
                    GiftButtonToAnimCenterHideState();
                    break;
            }
        }

        private void ShowText()
        {
            NoGiftTextToAnimAppearState();
        }

        /// <summary>
        /// The inner button is reset to "up" before the appear animation. Positions other than Left
        /// and Center do nothing, including no text change.
        /// </summary>
        private void ShowGiftForFree()
        {
            switch (_position)
            {
                case CollectionButtonPosition.Left:
                    GiftButtonToButtonUpState();
                    GiftButtonToAnimLeftAppearState();
                    _txtGift.SetText(ForFree);
                    break;

                case CollectionButtonPosition.Center:
                    GiftButtonToButtonUpState();
                    GiftButtonToAnimCenterAppearState();
                    _txtGift.SetText(ForFree);
                    break;
            }
        }

        /// <summary>
        /// MoreGift appears only at Center and uses the "up1" button state. At other positions,
        /// Show changes nothing.
        /// </summary>
        private void ShowMoreGift()
        {
            switch (_position)
            {
                case CollectionButtonPosition.Center:
                    GiftButtonToButtonUp1State();
                    GiftButtonToAnimCenterAppearState();
                    break;
            }
        }

        /// <summary>
        /// At Left the inner button state is not reset, so it keeps whatever state it last had, for
        /// example "up1" from an earlier MoreGift show. Center resets it to "up".
        /// </summary>
        private void ShowGiftToFriend()
        {
            switch (_position)
            {
                case CollectionButtonPosition.Left:
                    GiftButtonToAnimLeftAppearState();
                    _txtGift.SetText(ToAFriend);
                    break;

                case CollectionButtonPosition.Center:
                    GiftButtonToButtonUpState();
                    GiftButtonToAnimCenterAppearState();
                    _txtGift.SetText(ToAFriend);
                    break;
            }
        }

        /// <summary>
        /// An up touch counts only if its location is inside the inner button, so a press released
        /// elsewhere raises nothing. The Enter key goes through the same mode check. The two checks
        /// are separate ifs, and neither looks at visibility.
        /// </summary>
        private void GiftOnEventOccured(ContainerNode containerNode, Event @event)
        {
            if (@event is UpEvent upEvent && _buttonGiftButton.IsInPoint(upEvent.UpTouch.Location))
            {
                if (_viewMode == GiftButtonViewMode.MoreGift)
                    OnShowTooltip();
                else
                    OnClicked();
            }

            if (@event is KeyEvent keyEvent
                && keyEvent.KeyCode == Keys.KeyEnter)
            {
                if (_viewMode == GiftButtonViewMode.MoreGift)
                    OnShowTooltip();
                else
                    OnClicked();
            }
        }
        
        /// <summary>
        /// Instant "hide" state, used only by Show's default branch; Hide uses the animated hide
        /// states below.
        /// </summary>
        private void GiftButtonToHideState()
        {
            _buttonGift.ToState("hide");
        }

        private void GiftButtonToAnimCenterAppearState()
        {
            _buttonGift.ToState("anim_center_appear");
        }

        private void GiftButtonToAnimLeftAppearState()
        {
            _buttonGift.ToState("anim_left_appear");
        }

        private void GiftButtonToAnimCenterHideState()
        {
            _buttonGift.ToState("anim_center_hide");
        }

        private void GiftButtonToAnimLeftHideState()
        {
            _buttonGift.ToState("anim_left_hide");
        }

        private void GiftButtonToButtonUpState()
        {
            _buttonGiftButton.ToState("up");
        }

        /// <summary>
        /// "up1" is the MoreGift look of the inner button; "up" is used by the GiftForFree and
        /// GiftToFriend modes.
        /// </summary>
        private void GiftButtonToButtonUp1State()
        {
            _buttonGiftButton.ToState("up1");
        }

        /// <summary>
        /// Instant counterpart of the animated text states below, used only by Show's default
        /// branch.
        /// </summary>
        private void NoGiftTextToHiddenState()
        {
            _textNoGift.ToState("hidden");
        }

        private void NoGiftTextToAnimAppearState()
        {
            _textNoGift.ToState("anim_appear");
        }

        private void NoGiftTextToAnimHideState()
        {
            _textNoGift.ToState("anim_hide");
        }
    }
}
