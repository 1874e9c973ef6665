/*
 * Popup view for picking a birthday as day, month and year, returning a UserBirthdayModel. Each
 * part is a scrollable date-picker section with its own placeholder and its own down and up
 * buttons, and all three share the height of the item_size node. The set button is wrapped by a
 * confirmation tooltip. A confirmed click raises SetDateButtonClicked with a date built from the
 * three sections' selected values. A controller reaches the sections through Day, Month and Year,
 * tunes their scrolling with SetupScrollBehavior and toggles the set button with EnableSetButton.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Common.DatePicker.Views;
using BB.Features.EditProfile.Views;
using BB.Features.User.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.EditProfile.Birthday.Views
{
    internal class EditBirthdayPopup : Popup<UserBirthdayModel>, IEditBirthdayPopup
    {
        public event Action Appeared = () => { };
        public event Action<UserBirthdayModel> SetDateButtonClicked = a => { };

        private readonly DatePickerScrollableSectionComponent _day;
        private readonly DatePickerScrollableSectionComponent _month;
        private readonly DatePickerScrollableSectionComponent _year;
        private readonly AbstractButtonNode _setButton;
        private readonly EditProfileConfirmationTooltipComponent _confirmationTooltipComponent;
        
        public EditBirthdayPopup(
            InputManager inputManager,
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            // Only the height of item_size is used, as the row size of every section.
            var itemSize = rootNode.FindByIdAndVerify<AbstractNode>("item_size").BoundingRect.Height;

            _day = new DatePickerScrollableSectionComponent(
                itemSize, 
                _rootNode.FindByIdAndVerify<ContainerNode>("day_ph"), 
                _rootNode.FindByIdAndVerify<AbstractButtonNode>("day_down_btn"),
                _rootNode.FindByIdAndVerify<AbstractButtonNode>("day_up_btn")
            );
            _month = new DatePickerScrollableSectionComponent(
                itemSize, 
                _rootNode.FindByIdAndVerify<ContainerNode>("month_ph"), 
                _rootNode.FindByIdAndVerify<AbstractButtonNode>("month_down_btn"),
                _rootNode.FindByIdAndVerify<AbstractButtonNode>("month_up_btn")
                );
            _year = new DatePickerScrollableSectionComponent(
                itemSize, 
                _rootNode.FindByIdAndVerify<ContainerNode>("year_ph"), 
                _rootNode.FindByIdAndVerify<AbstractButtonNode>("year_down_btn"),
                _rootNode.FindByIdAndVerify<AbstractButtonNode>("year_up_btn")
            );

            var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            _setButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("set_btn");            
            
            HandleCloseButton(closeButton);
            HandleEnterKey(_setButton);

            // The tooltip gets the input manager and the set button it wraps; its ClickConfirmed
            // is the path in this class that raises SetDateButtonClicked.
            _confirmationTooltipComponent = new EditProfileConfirmationTooltipComponent(inputManager, _rootNode.FindByIdAndVerify<ControlNode>("tooltip_confirm"), _setButton);
            _confirmationTooltipComponent.ClickConfirmed += OnClickConfirmed;
        }

        public IDatePickerSectionComponent Day => _day;
        public IDatePickerSectionComponent Month => _month;
        public IDatePickerSectionComponent Year => _year;
        public IEditProfileConfirmationTooltipComponent ConfirmationTooltipComponent => _confirmationTooltipComponent;

        /// <summary>
        /// Gives every section the same AccelEpsilon and Damping, so the three wheels scroll alike.
        /// </summary>
        public void SetupScrollBehavior(float accelEpsilon, float damping)
        {
            _day.ScrollBehavior.AccelEpsilon = accelEpsilon;
            _day.ScrollBehavior.Damping = damping;
            
            _month.ScrollBehavior.AccelEpsilon = accelEpsilon;
            _month.ScrollBehavior.Damping = damping;
            
            _year.ScrollBehavior.AccelEpsilon = accelEpsilon;
            _year.ScrollBehavior.Damping = damping;
        }
        
        public void EnableSetButton(bool enable)
        {
            // Uses the same "up" and "disabled" pair as the avatar popup's set button.
            _setButton.ToState(enable ? "up" : "disabled");
        }

        protected override void OnShowed()
        {
            // Appeared fires before the base handling runs.
            Appeared.Invoke();
            base.OnShowed();
        }

        protected override void OnDispose()
        {
            _confirmationTooltipComponent.ClickConfirmed -= OnClickConfirmed;
            // The popup creates the tooltip, so it disposes it here after removing the handler.
            _confirmationTooltipComponent.Dispose();
            
            base.OnDispose();
        }

        private void OnClickConfirmed()
        {
            SetDateButtonClicked.Invoke(GetSelectedDate());
        }

        private UserBirthdayModel GetSelectedDate()
        {
            // The constructor takes the parts as year, month, day, in that order.
            return new UserBirthdayModel(Year.SelectedValue, Month.SelectedValue, Day.SelectedValue);
        }
    }
}
