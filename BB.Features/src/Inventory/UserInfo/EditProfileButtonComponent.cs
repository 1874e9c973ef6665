/*
 * Switches the user info tab's data view into its edit-profile state, finds the edit button inside
 * that view, and re-raises the button's clicks as EditProfileClicked. Disable puts the button into
 * its disabled state and returns a handle whose disposal sets it back to up.
 */
using System;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Inventory.UserInfo
{
    public class EditProfileButtonComponent
    {
        private const string DataViewId = "user_data_view";
        private const string EditProfileState = "edit_profile";
        private const string EditProfileButtonId = "edit_profile_btn";
        private const string DisabledState = "disabled";
        private const string UpState = "up";

        /// <summary>
        /// The empty default delegate lets the button's click handler invoke the event without a
        /// null check.
        /// </summary>
        public event Action EditProfileClicked = delegate { };

        public EditProfileButtonComponent(IUserInfoTabView view)
        {
            ControlNode dataView = view.Content.FindById<ControlNode>(DataViewId);
            // The state switch comes before the button lookup, and the button is searched inside
            // the data view, not in the whole content.
            dataView.ToState(EditProfileState);
            _button = dataView.FindById<AbstractButtonNode>(EditProfileButtonId);
            _button.Clicked += () => EditProfileClicked();
        }

        public IDisposable Disable()
        {
            _button.ToState(DisabledState);

            // Disposing the handle always restores "up", not whatever state the button had before
            // it was disabled.
            return new DisposableSource(() => _button.ToState(UpState));
        }

        private readonly AbstractButtonNode _button;
    }
}
