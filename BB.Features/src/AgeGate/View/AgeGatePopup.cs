/*
 * Date-of-birth popup that closes with the selected DateTime when proceed is clicked. WithData
 * must run before the popup is used: it builds three AgeGateComponent instances for month, day and
 * year from caller-supplied value arrays, each bound to one message text node and one up/down
 * arrow pair. Year and month changes raise DateChanged, which invokes any callback added through
 * WithChangedCallback with the current year and month. The caller can answer by passing a new day
 * list to UpdateDays. GetDate combines the three current values into the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.UI;
using ContentSystem;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.AgeGate.View
{
    [SceneResource("builtin/features/popups/shared/age_gate_proceed", "scene.object")]
    public class AgeGatePopup : PopupWithFrame<DateTime>, IAgeGatePopup
    {
        /// <summary>
        /// _btn_proceed is assigned only in InitializeComponents, so wiring it here relies on the
        /// base constructor having run that method.
        /// </summary>
        public AgeGatePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, uiFactory)
        {
            Title = "PLEASE ENTER YOUR DATE OF BIRTH";

            _btn_proceed.Clicked += () => ProceedClicked();
            // Enter triggers proceed only when the keyboard settings enable it.
            _btn_proceed.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            // With the close button hidden, proceed is the exit this class provides, so the popup
            // closes with a date.
            HideCloseButton();
            Btn_proceed_Up();
        }

        /// <summary>
        /// Appends to DateChanged without replacing, so each call adds another callback. The
        /// arguments are the popup, then the year, then the month, read from the components when
        /// the event fires, not when this is called.
        /// </summary>
        public IAgeGatePopup WithChangedCallback(Action<IAgeGatePopup, int, int> callback)
        {
            DateChanged += () => callback(this, _yearComponent.Value, _monthComponent.Value);
            return this;
        }

        /// <summary>
        /// Text nodes are taken by position from the message_txt collection: element 0 shows the
        /// month, 1 the day and 2 the year, paired with arrow sets 1, 2 and 3, so the scene must
        /// yield them in that order. The year starts at initialYearIndex, the month and day at
        /// index 0.
        /// </summary>
        public IAgeGatePopup WithData(AgeGateComponentData[] years, AgeGateComponentData[] months, AgeGateComponentData[] days, int initialYearIndex)
        {
            _yearComponent = new AgeGateComponent(years, _message_txt.ElementAt(2), _btn_arrow_up3,  _btn_arrow_down3, initialYearIndex);
            _monthComponent = new AgeGateComponent(months, _message_txt.ElementAt(0), _btn_arrow_up1,  _btn_arrow_down1, 0);
            _dayComponent = new AgeGateComponent(days, _message_txt.ElementAt(1), _btn_arrow_up2,  _btn_arrow_down2, 0);

            // Day changes are not forwarded, so callbacks fire only for year and month edits, the
            // two values the callback receives.
            _yearComponent.Changed += () => DateChanged();
            _monthComponent.Changed += () => DateChanged();

            return this;
        }

        /// <summary>
        /// _dayComponent is null until WithData runs, so calling this earlier throws.
        /// </summary>
        public void UpdateDays(AgeGateComponentData[] days)
        {
            _dayComponent.Update(days);
        }

        private void ProceedClicked()
        {
            // The date goes to DoClose as the value of this DateTime popup.
            DoClose(GetDate());
        }

        private DateTime GetDate()
        {
            // The DateTime constructor throws ArgumentOutOfRangeException for an impossible date,
            // e.g. year 2023, month 2, day 30, so the day list must be kept to the month's length
            // through UpdateDays.
            return new DateTime(_yearComponent.Value, _monthComponent.Value, _dayComponent.Value);
        }

        private void Btn_arrow_down1_Up()
        {
            _btn_arrow_down1.StateMachine.SendEvent("up");
        }

        private Task Btn_arrow_down1_Up_Async()
        {
            return SendEventAsync(_btn_arrow_down1, "up");
        }

        private void Btn_arrow_down1_Disabled()
        {
            _btn_arrow_down1.StateMachine.SendEvent("disabled");
        }

        private Task Btn_arrow_down1_Disabled_Async()
        {
            return SendEventAsync(_btn_arrow_down1, "disabled");
        }

        private void Btn_arrow_down2_Up()
        {
            _btn_arrow_down2.StateMachine.SendEvent("up");
        }

        private Task Btn_arrow_down2_Up_Async()
        {
            return SendEventAsync(_btn_arrow_down2, "up");
        }

        private void Btn_arrow_down2_Disabled()
        {
            _btn_arrow_down2.StateMachine.SendEvent("disabled");
        }

        private Task Btn_arrow_down2_Disabled_Async()
        {
            return SendEventAsync(_btn_arrow_down2, "disabled");
        }

        private void Btn_arrow_down3_Up()
        {
            _btn_arrow_down3.StateMachine.SendEvent("up");
        }

        private Task Btn_arrow_down3_Up_Async()
        {
            return SendEventAsync(_btn_arrow_down3, "up");
        }

        private void Btn_arrow_down3_Disabled()
        {
            _btn_arrow_down3.StateMachine.SendEvent("disabled");
        }

        private Task Btn_arrow_down3_Disabled_Async()
        {
            return SendEventAsync(_btn_arrow_down3, "disabled");
        }

        private void Btn_arrow_up1_Up()
        {
            _btn_arrow_up1.StateMachine.SendEvent("up");
        }

        private Task Btn_arrow_up1_Up_Async()
        {
            return SendEventAsync(_btn_arrow_up1, "up");
        }

        private void Btn_arrow_up1_Disabled()
        {
            _btn_arrow_up1.StateMachine.SendEvent("disabled");
        }

        private Task Btn_arrow_up1_Disabled_Async()
        {
            return SendEventAsync(_btn_arrow_up1, "disabled");
        }

        private void Btn_arrow_up2_Up()
        {
            _btn_arrow_up2.StateMachine.SendEvent("up");
        }

        private Task Btn_arrow_up2_Up_Async()
        {
            return SendEventAsync(_btn_arrow_up2, "up");
        }

        private void Btn_arrow_up2_Disabled()
        {
            _btn_arrow_up2.StateMachine.SendEvent("disabled");
        }

        private Task Btn_arrow_up2_Disabled_Async()
        {
            return SendEventAsync(_btn_arrow_up2, "disabled");
        }

        private void Btn_arrow_up3_Up()
        {
            _btn_arrow_up3.StateMachine.SendEvent("up");
        }

        private Task Btn_arrow_up3_Up_Async()
        {
            return SendEventAsync(_btn_arrow_up3, "up");
        }

        private void Btn_arrow_up3_Disabled()
        {
            _btn_arrow_up3.StateMachine.SendEvent("disabled");
        }

        private Task Btn_arrow_up3_Disabled_Async()
        {
            return SendEventAsync(_btn_arrow_up3, "disabled");
        }

        private void Btn_proceed_Disabled()
        {
            _btn_proceed.StateMachine.SendEvent("disabled");
        }

        private Task Btn_proceed_Disabled_Async()
        {
            return SendEventAsync(_btn_proceed, "disabled");
        }

        private void Btn_proceed_Up()
        {
            _btn_proceed.StateMachine.SendEvent("up");
        }

        private Task Btn_proceed_Up_Async()
        {
            return SendEventAsync(_btn_proceed, "up");
        }

        /// <summary>
        /// message_txt and SelectFriendsBox are fetched with FindAllById because the scene holds
        /// several nodes with each id; the button text and sound are searched under the proceed
        /// button.
        /// </summary>
        protected override void InitializeComponents()
        {
            _popup_InnerBox_Large_Blue = _rootNode.FindById<NinePatchNode>("Popup_InnerBox_Large_Blue");
            _popup_InnerBox_Large_ContentBox_White = _rootNode.FindById<NinePatchNode>("Popup_InnerBox_Large_ContentBox_White");
            _text_background = _rootNode.FindById<ControlNode>("text_background");
            _btn_arrow_down1 = _rootNode.FindById<ButtonNode>("btn_arrow_down1");
            _btn_arrow_down2 = _rootNode.FindById<ButtonNode>("btn_arrow_down2");
            _btn_arrow_down3 = _rootNode.FindById<ButtonNode>("btn_arrow_down3");
            _btn_arrow_up1 = _rootNode.FindById<ButtonNode>("btn_arrow_up1");
            _btn_arrow_up2 = _rootNode.FindById<ButtonNode>("btn_arrow_up2");
            _btn_arrow_up3 = _rootNode.FindById<ButtonNode>("btn_arrow_up3");
            _btn_proceed = _rootNode.FindById<ButtonNode>("btn_proceed");
            _message_txt = _rootNode.FindAllById<MultilineTtfTextNode>("message_txt");
            _btn_txt = _btn_proceed.FindById<BitmapTextNode>("btn_txt");
            _mc_sfxButtonSound = _btn_proceed.FindById<SoundNode>("mc_sfxButtonSound");
            _text_background_SelectFriendsBox = _text_background.FindAllById<NinePatchNode>("SelectFriendsBox");
            base.InitializeComponents();
        }

        /// <summary>
        /// The three components are null until WithData creates them.
        /// </summary>
        private AgeGateComponent _monthComponent;
        private AgeGateComponent _dayComponent;
        private AgeGateComponent _yearComponent;
        private NinePatchNode _popup_InnerBox_Large_Blue;
        private NinePatchNode _popup_InnerBox_Large_ContentBox_White;
        private ControlNode _text_background;
        private ButtonNode _btn_arrow_down1;
        private ButtonNode _btn_arrow_down2;
        private ButtonNode _btn_arrow_down3;
        private ButtonNode _btn_arrow_up1;
        private ButtonNode _btn_arrow_up2;
        private ButtonNode _btn_arrow_up3;
        private ButtonNode _btn_proceed;
        private IReadOnlyCollection<MultilineTtfTextNode> _message_txt;
        private BitmapTextNode _btn_txt;
        private SoundNode _mc_sfxButtonSound;
        private IReadOnlyCollection<NinePatchNode> _text_background_SelectFriendsBox;

        /// <summary>
        /// Starts as an empty delegate so the components' Changed handlers can invoke it with no
        /// null check, even before any callback is added.
        /// </summary>
        private event Action DateChanged = () => { };
    }
}
