/*
 * Shows a cluster of member views as one map marker. SetData lays the views out in a linear layout
 * group, sets the group's progress bar, widens the group button to cover all of them and hooks up
 * the shared tooltip. Clicking the button opens the tooltip and reports the button's Y and a row
 * count through MembersGroupClicked. Member clicks from the tooltip are re-raised as
 * OnTeamMemberClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Layouts.Elements;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using UiControl = BB.Assets.UiControl;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
    internal class TeamGameCycleMembersGroupView : UiControl, ITeamGameCycleMembersGroupView
    {
        public event Action<TeamMemberTooltipViewModel>     OnTeamMemberClicked = _ => { };
        public event Action<float, int>                     MembersGroupClicked = (_, __) => { };

        private readonly ProgressBarNode            _userProgress;
        private readonly LinearLayoutGroupNode      _placeholder;
        private readonly AbstractButtonNode         _groupButton;
        private          List<ITeamGameCycleGroupMemberView> _views = new List<ITeamGameCycleGroupMemberView>();

        public TeamGameCycleMembersGroupView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _userProgress      = rootNode.FindByIdAndVerify<ProgressBarNode>("user_progress");
            _placeholder    = rootNode.FindByIdAndVerify<LinearLayoutGroupNode>("group_member_ph");
            _groupButton    = rootNode.FindByIdAndVerify<AbstractButtonNode>("group_member_btn");
        }

        public void SetData(List<ITeamGameCycleGroupMemberView> views, ITeamGameCycleGroupTooltip tooltip, float progress, int target)
        {
            _userProgress.Numeric.Max = target;
            _userProgress.Numeric.Value = progress;
            
            foreach (var modelView in views)
            {
                _placeholder.AddLayoutElement(modelView);
            }
            
            // _views must be set before ExpandGroupButtonTouchArea, which sizes the area from its
            // count.
            _views = views;
            ExpandGroupButtonTouchArea();
            _groupButton.Clicked += () => OnGroupButtonClicked(tooltip);
            tooltip.OnTeamMemberClicked += model =>
                OnTeamMemberClicked.Invoke(model);
        }

        protected override void OnDispose()
        {
            foreach (var view in _views)
            {
                _placeholder.RemoveLayoutElement(view);
            }

            base.OnDispose(); 
        }

        private void OnGroupButtonClicked(ITeamGameCycleGroupTooltip tooltip)
        {
            tooltip.Show();
            // The row count assumes five members per row by integer division: 4 views give 4 / 5 +
            // 1 = 1, 7 give 2 and 10 give 3.
            MembersGroupClicked.Invoke(_groupButton.TransformModel.PositionY, _views.Count / 5 + 1);
        }

        private void ExpandGroupButtonTouchArea()
        {
            var elementInfo = new ElementInfo();
            // The first element's preferred width stands for every element. An empty views list
            // makes First() throw.
            _placeholder.LinearLayoutGroup.LayoutElements.First().GetElementInfo(ref elementInfo);
            var elementSize = (int) elementInfo.Width.PrefferedSize;
            // Widens by one element per extra member and moves X left by the same amount, so the
            // area grows leftwards. For example, 4 members 60 wide add 180 to the width and shift
            // X by -180.
            _groupButton.TouchableArea.Width += elementSize * (_views.Count - 1);
            _groupButton.TouchableArea.X -= elementSize * (_views.Count - 1);
        }
    }
}
