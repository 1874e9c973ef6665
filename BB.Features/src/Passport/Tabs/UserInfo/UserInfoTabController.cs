/*
 * Controller for the user info tab that fills the two halves of the page with child controllers.
 * On initialize it looks up the left and right placeholder containers on its canvas. It then
 * creates a user info page controller in the left one and a stamps controller in the right one,
 * with itself as parent. Start, stop and dispose do nothing here.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Passport;
using BB.Features.Passport.Tabs;
using BB.Features.Passport.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.Passport.Tabs.UserInfo
{
    public class UserInfoTabController : PassportTabControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        /// <summary>
        /// These ids must name container nodes on this controller's canvas; PassportPopup also
        /// looks up nodes with the same two ids.
        /// </summary>
        private const string LeftPlaceholderContainerId = "page_left_placeholder";
        private const string RightPlaceholderContainerId = "page_right_placeholder";

        public UserInfoTabController(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        protected override void OnInitialize()
        {
            var leftPlaceholder = Canvas.FindById<ContainerNode>(LeftPlaceholderContainerId);
            var rightPlaceholder = Canvas.FindById<ContainerNode>(RightPlaceholderContainerId);

            this._createControllerCommand.CreateAndAddController<UserInfoPage.UserInfoPageController>(this, 
                null, null, leftPlaceholder);
            this._createControllerCommand.CreateAndAddController<Stamps.StampsController>(this, 
                null, null, rightPlaceholder);
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
