/*
 * Shows a pop-up listing the team members gathered at one spot on the game-cycle map, each with an
 * avatar, a score and an info button. SetData must run before Show or disposal, because SetData
 * creates the TooltipComponent. Before that, it picks the top or bottom member template from the
 * player's progress and selects the state that matches the member count. A member's info button
 * raises OnTeamMemberClicked with that member's id and placeholder. The tooltip's touch callbacks
 * read state that SetData fills in: the collected buttons, the canvas and the bounds node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using UiControl = BB.Assets.UiControl;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
    internal class TeamGameCycleGroupTooltip : UiControl, ITeamGameCycleGroupTooltip
    {
        /// <summary>
        /// Starts with an empty handler so Invoke never meets a null delegate when nobody has
        /// subscribed.
        /// </summary>
        public event Action<TeamMemberTooltipViewModel> OnTeamMemberClicked = _ => { };

        private readonly IUserAvatarViewFactory         _avatarViewFactory;
        private readonly IUserAvatarViewModelFactory    _avatarViewModelFactory;
        private readonly InputManager                   _inputManager;
        private readonly ProgressBarNode                _userProgress;
        private readonly ControlNode                    _tooltipStates;
        private readonly List<IUserAvatarView>          _userAvatarViews            = new List<IUserAvatarView>();
        private readonly List<AbstractButtonNode>       _abstractButtonNodes        = new List<AbstractButtonNode>();
        private          TooltipComponent               _tooltip;
        private          ContainerNode                  _canvas;
        private          ControlNode                    _tooltipMembersStates;
        private          ContainerNode                  _tooltipBoundsNode;

        public TeamGameCycleGroupTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory,
            InputManager inputManager) : base(rootNode, contentManager)
        {
            _avatarViewFactory      = avatarViewFactory;
            _avatarViewModelFactory = avatarViewModelFactory;
            _inputManager           = inputManager;

            _userProgress = _rootNode.FindByIdAndVerify<ProgressBarNode>("user_progress");
            _tooltipStates = _rootNode.FindByIdAndVerify<ControlNode>("group_tooltip");
        }

        public void Show()
        {
            _tooltip.Show();
        }

        public void SetData(List<TeamMemberModel> models, float progress, int target, ContainerNode canvas,
            TeamsGameCycleConfig config)
        {
            _canvas = canvas;
            _userProgress.Numeric.Max   = target;
            _userProgress.Numeric.Value = progress;
            var tooltipPosition = _rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_position");
            // progress / target is float division. With MembersBotViewTooltipPadding 0.2, progress
            // 90 of target 100 gives 0.9 > 0.8 and uses the bottom template, while 50 of 100 uses
            // the top one.
            if (models.Count / config.MembersInRow + 1 > 0 &&
                progress / target > 1 - config.MembersBotViewTooltipPadding)
            {
                _tooltipMembersStates = _rootNode.FindByIdAndVerify<ControlNode>("members_template_bottom");
                tooltipPosition.ToState("bottom");
            }
            else
            {
                _tooltipMembersStates = _rootNode.FindByIdAndVerify<ControlNode>("members_template_top");
                tooltipPosition.ToState("top");
            }

            // The state name carries the member count, so three models select "m_3". The template
            // needs a state for every count it can receive.
            _tooltipMembersStates.ToState($"m_{models.Count}");

            // Bounds are looked up inside the chosen template, so the IsInPoint hit test follows
            // whichever layout was picked.
            _tooltipBoundsNode = _tooltipMembersStates.FindByIdAndVerify<ContainerNode>("tooltip_bounds");
            _tooltip = new TooltipComponent(_inputManager, _tooltipBoundsNode, _tooltipStates, IsTouchAllowed,
                null, IsInPoint, false, "bounce_in", "bounce_out", true);
            // Nodes are taken by index below, so the template must hold at least models.Count
            // nodes matching member_<digits>, or indexing throws.
            var memberNodes = _tooltipMembersStates.FindByIdPattern<ContainerNode>("member_\\d+").ToList();
            for (var i = 0; i < models.Count; i++)
            {
                var         memberNode = memberNodes[i];
                var         memberModel     = models[i];
                var         button          = memberNode.FindByIdAndVerify<AbstractButtonNode>("info_btn");
                var         tooltipContainer   = memberNode.FindByIdAndVerify<ContainerNode>("tooltip_ph");
                // memberModel and tooltipContainer are declared inside the loop, so each button's
                // handler captures its own member. This passes true where TeamGameCycleMemberView
                // passes false.
                button.Clicked += () => OnTeamMemberClicked.Invoke(new TeamMemberTooltipViewModel(memberModel.UserId, tooltipContainer, true));
                _abstractButtonNodes.Add(button);
                memberNode.FindByIdAndVerify<AbstractTextRendererNode>("user_score")
                    .SetText(memberModel.PersonalGoalProgress.ToCommaSeparatedString());
                var avatarViewContainer = memberNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
                // The avatar is sized to its placeholder's bounding rectangle and kept in
                // _userAvatarViews so OnDispose can detach it.
                var avatarView     =
                    _avatarViewFactory.Create(avatarViewContainer.BoundingRect.Size());
                avatarView.ViewModel = _avatarViewModelFactory.Create(memberModel.Avatar);
                avatarViewContainer.AddChild(avatarView);
                _userAvatarViews.Add(avatarView);
            }
        }

        protected override void OnDispose()
        {
            foreach (var userAvatarView in _userAvatarViews)
            {
                userAvatarView.RemoveFromParent();
            }

            _tooltip.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Touch filter handed to TooltipComponent. It returns false for points on any member info
        /// button, or on a "tm_info_tooltip_states" node found on the canvas. If no such node
        /// exists, that check is skipped.
        /// </summary>
        private bool IsTouchAllowed(Point point)
        {
            if (_abstractButtonNodes.Any(x => x.IsInPoint(point)))
            {
                return false;
            }

            var otherTooltip = _canvas.FindById<ControlNode>("tm_info_tooltip_states");
            if (otherTooltip != null && otherTooltip.IsInPoint(point, otherTooltip.BoundingRect))
            {
                return false;
            }

            return true;
        }

        private bool IsInPoint(AbstractPointerEvent pointerEvent)
        {
            // Hit test handed to TooltipComponent: true when the pointer lies inside the bounds
            // node of the selected template.
            return _tooltipBoundsNode.IsInPoint(pointerEvent.Touch.Location, _tooltipBoundsNode.BoundingRect);
        }
    }
}
