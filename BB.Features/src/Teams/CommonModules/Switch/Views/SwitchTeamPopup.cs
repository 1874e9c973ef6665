/*
 * Confirmation popup for a team switch, with a private and a public variant. The constructor loads
 * message templates from the switch_team_popup config, looks up the text node, the state holder
 * and four buttons, and maps each button to the CancelClicked or SwitchClicked event. Setup must
 * be called before showing to fill in the description and pick the variant state, and OnShowed
 * raises Appeared.
 */
using System;
using BB.Assets;
using BB.Features.Teams.CommonModules.Switch.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.CommonModules.Switch.Views
{
    internal class SwitchTeamPopup : Popup<Unit>, ISwitchTeamPopup
    {
        public sealed class Config
        {
            public string LeaveAndJoinMsg;
            public string JoinNewPublicMsg;
        }

        private readonly Config _config;
        private readonly AbstractTextRendererNode _description;
        private readonly IControlComponentHolder _popupStates;
        
        /// <summary>
        /// Events start with empty handlers, so Invoke needs no null check even when nothing is
        /// subscribed.
        /// </summary>
        public event Action SwitchClicked = () => { };
        public event Action CancelClicked = () => {};
        public event Action Appeared = () => { };

        public SwitchTeamPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _config = LoadConfig<Config>("switch_team_popup");
            _description = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("team_name_txt");
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("switch_team");

            // Cancel buttons close the popup without a result value, while the leave and join
            // buttons close it with Unit.Nothing.
            var cancelPrivateButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("cancel_private_btn");
            cancelPrivateButton.Clicked += () => CancelClicked.Invoke();
            HandleCloseButton(cancelPrivateButton);

            var cancelPublicButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("cancel_public_btn");
            cancelPublicButton.Clicked += () => CancelClicked.Invoke();
            HandleCloseButton(cancelPublicButton);

            var leaveButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("leave_btn");
            leaveButton.Clicked += () => SwitchClicked.Invoke();
            HandleCloseButton(leaveButton, Unit.Nothing);

            var joinButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("join_btn");
            joinButton.Clicked += () => SwitchClicked.Invoke();
            HandleCloseButton(joinButton, Unit.Nothing);
        }

        public void Setup(SwitchTeamViewModel viewModel)
        {
            _description.SetText(GetMessage(viewModel));
            _popupStates.ToState(viewModel.IsPrivate ? "private" : "public");
        }

        private string GetMessage(SwitchTeamViewModel viewModel)
        {
            // Both templates get the new team name as {0} and the current team name as {1}. For
            // example, a private switch from Reds to Blues formats LeaveAndJoinMsg with Blues,
            // then Reds.
            return string.Format(viewModel.IsPrivate ? _config.LeaveAndJoinMsg : _config.JoinNewPublicMsg,
                viewModel.NewTeamName, viewModel.CurrentTeamName);
        }

        protected override void OnShowed()
        {
            base.OnShowed();

            Appeared.Invoke();
        }
    }
}
