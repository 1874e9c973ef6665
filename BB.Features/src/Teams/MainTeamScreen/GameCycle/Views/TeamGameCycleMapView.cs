/*
 * A popup that hosts the game-cycle map. The player, member views, member-group views, group
 * tooltips, milestones and pointers each go under their own placeholder, and clicks from member
 * and group views are re-raised through the map's own events. SetScroll places the map content in
 * a scroll area and clamps the vertical offset between 0 and content height minus viewport height
 * minus 1. ScrollToProgress turns a 0-to-1 progress into a scroll offset, and
 * CalculateMemberPosition turns it into a Y position. SetScroll must come before ScrollToProgress,
 * and AddPlayer must come before RulePosition is read.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
    internal class TeamGameCycleMapView : Popup<Unit>, ITeamGameCycleMapView
    {
        public Dictionary<int, ITeamGameCycleMilestoneView> Milestones { get; private set; }
        /// <summary>
        /// Read from the player view, so it is only valid after AddPlayer.
        /// </summary>
        public Vector2D                                     RulePosition => _player.RulePosition;
        public int                                          MemberSize   => _calculatedMemberNode.BoundingRect.Height;
        public event Action<TeamMemberTooltipViewModel>     OnTeamMemberClicked = _ => { };
        public event Action<float, int>                     MembersGroupClicked = (_, __) => { };

        private readonly ProgressBarNode  _userProgress;
        private readonly ContainerNode    _milestonesPlaceholder;
        private readonly ContainerNode    _pointerPlaceholder;
        private readonly ContainerNode    _teamUserPlaceholder;
        private readonly ContainerNode    _teamMemberPlaceholder;
        private readonly ContainerNode    _teamGroupTooltipPlaceholder;
        private readonly ProgressBarNode  _calculateMemberPositionNode;
        private readonly ContainerNode    _calculatedMemberNode;
        private          int                    _contentMaxOffset;
        private ScrollAreaNode _scroll;
        private ITeamGameCyclePlayerView _player;

        public TeamGameCycleMapView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _userProgress      = rootNode.FindByIdAndVerify<ProgressBarNode>("user_progress");
            _milestonesPlaceholder    = rootNode.FindByIdAndVerify<ContainerNode>("milestone_ph");
            _pointerPlaceholder  = rootNode.FindByIdAndVerify<ContainerNode>("point_ph");
            _teamUserPlaceholder     = rootNode.FindByIdAndVerify<ContainerNode>("character_ph");
            _teamMemberPlaceholder     = rootNode.FindByIdAndVerify<ContainerNode>("member_ph");
            _teamGroupTooltipPlaceholder     = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_ph");
            // Helper bar whose value moves the "calculated" node. CalculateMemberPosition uses the
            // pair to measure where a progress value lands on the map.
            _calculateMemberPositionNode = rootNode.FindByIdAndVerify<ProgressBarNode>("calculate_member_position_node");
            _calculatedMemberNode   = rootNode.FindByIdAndVerify<ContainerNode>("calculated");
        }

        public void SetUserProgress(float progress, int target)
        {
            _userProgress.Numeric.Max   = target;
            _userProgress.Numeric.Value = progress;
        }

        public void AddPlayer(ITeamGameCyclePlayerView player)
        {
            _player = player;
            _teamUserPlaceholder.AddChild(player);
        }

        public void AddMemberView(ITeamGameCycleMemberElementView memberView)
        {
            _teamMemberPlaceholder.AddChild(memberView);
            memberView.OnTeamMemberClicked += model =>
                OnTeamMemberClicked.Invoke(model);
        }
        
        public void AddMembersGroupView(ITeamGameCycleMembersGroupView memberView, ITeamGameCycleGroupTooltip tooltip)
        {
            _teamMemberPlaceholder.AddChild(memberView);
            memberView.OnTeamMemberClicked += model =>
                OnTeamMemberClicked.Invoke(model);
            memberView.MembersGroupClicked+= (position, rowsCount) =>
                MembersGroupClicked.Invoke(position, rowsCount);
            // The tooltip goes into its own placeholder rather than beside the group view.
            _teamGroupTooltipPlaceholder.AddChild(tooltip);
        }

        public void AddMilestones(Dictionary<int, ITeamGameCycleMilestoneView> milestones)
        {
            foreach (var milestone in milestones)
            {
                _milestonesPlaceholder.AddChild(milestone.Value);
            }

            // Keeps the caller's dictionary instance itself, with the caller's keys.
            Milestones = milestones;
        }

        public void AddPointers(IReadOnlyList<ITeamGameCycleMilestonePointerView> pointers)
        {
            foreach (var pointerView in pointers)
            {
                _pointerPlaceholder.AddChild(pointerView);
            }
        }

        public IDisposable SetScroll(ScrollAreaNode scroll)
        {
            _scroll = scroll;
            _scroll.AddContent(Content);
            _scroll.ContentSize = Content.BoundingRect.Size();
            // Largest allowed Y offset. With content 2000 high and an 800 viewport it is 1199, and
            // OnScroll clamps to it.
            _contentMaxOffset   = _scroll.ContentSize.Height - _scroll.ViewportSize.Height - 1;
            _scroll.Scroll      += OnScroll;
            // Disposing the returned object unsubscribes, removes the content and clears _scroll,
            // so SetScroll is needed again before any scrolling call.
            return new DisposableSource(() =>
                {
                    _scroll.Scroll -= OnScroll;
                    _scroll.RemoveContent(Content);
                    _scroll = null;
                }
            );
        }

        public void ScrollToProgress(float progress)
        {
            // Progress 1 puts the offset at 0, and progress 0 puts it at content height minus
            // viewport height. For example, content 2000, viewport 800 and progress 0.25 give 1200
            // × 0.75 = 900. X is kept.
            _scroll.ContentOffset = new Vector2D(_scroll.ContentOffset.X,
                (_scroll.ContentSize.Height - _scroll.ViewportSize.Height) * (1 - progress));
        }

        public float CalculateMemberPosition(float progress)
        {
            // Sets the helper bar and reads the node's Y straight back, so this relies on the node
            // moving as soon as the value changes.
            _calculateMemberPositionNode.Numeric.Value = progress;
            return _calculatedMemberNode.TransformModel.PositionY;
        }

        private void OnScroll(Vector2D contentOffset)
        {
            // Cancels the running scroll motion before snapping back, so a drag or fling past an
            // edge stops at 0 above or _contentMaxOffset below.
            if (contentOffset.Y < 0)
            {
                _scroll.ScrollBehaviour.Cancel();
                _scroll.ContentOffset = Vector2D.Zero;
            }
            else if (contentOffset.Y > _contentMaxOffset)
            {
                _scroll.ScrollBehaviour.Cancel();
                // Snapping at the lower edge also resets X to 0.
                _scroll.ContentOffset = new Vector2D(0, _contentMaxOffset);
            }
        }
    }
}
