/*
 * Assembles the game-cycle map view from a TeamGameCycleModel. It creates the map at the player's
 * visual progress, then groups mates whose icons would overlap. Each group gets either a single
 * icon or a group view with a tooltip. After that it adds the player icon, then one milestone view
 * and one pointer view per milestone. The map view must be created first, because grouping
 * measures positions through it. Grouping overwrites each mate's VisualProgress with its group's
 * position, so the mate models are changed by this call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.ResourceConfig;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using BB.Features.Teams.MainTeamScreen.GameCycle.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.MainTeamScreen.GameCycle {
    class TeamsGameCycleViewFactory : ITeamsGameCycleViewFactory {
        private readonly IUiFactory _uiFactory;
        private readonly ITeamPopupPathResolver _pathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;

        public TeamsGameCycleViewFactory(IUiFactory uiFactory, ITeamPopupPathResolver pathResolver, IResourceConfigLoader resourceConfigLoader) {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _resourceConfigLoader = resourceConfigLoader;
        }

        public ITeamGameCycleMapView CreateTeamGameCycleMapView(TeamGameCycleModel model, ContainerNode canvas)
        {
            var target = model.Info.PersonalGoalTarget;
            
            // The map uses VisualProgress, while the milestone pointers below use
            // PersonalGoalProgress.
            var view = CreateMapView(model.Me.VisualProgress, target);

            var config = _resourceConfigLoader.GetConfig<TeamsGameCycleConfig>(_pathResolver.GetTeamGameCycleConfigPath());
            
            var mateGroups = GroupMembers(model.Mates, view, target);

            CreateMateViews(mateGroups, target, view, canvas, config);

            var playerView = CreatePlayerView(model.Me, target);

            view.AddPlayer(playerView);

            AddMilestoneViews(model, view, playerView.BoundingContainer);
            
            return view;
        }

        private ITeamGameCycleMapView CreateMapView(float progress, int target)
        {
            var view = _uiFactory.Create<ITeamGameCycleMapView>(_pathResolver.GetTeamGameCycleMapViewPath());
            
            view.SetUserProgress(progress, target);
            
            return view;
        }
        
        private void CreateMateViews(Dictionary<int, TeamMembersGroupModel> mateGroups, int target, ITeamGameCycleMapView mapView, ContainerNode canvas, TeamsGameCycleConfig config)
        {
            foreach (var pair in mateGroups)
            {
                var model = pair.Value;
                // A group of exactly one member becomes a plain icon; larger groups get a group
                // view with a tooltip.
                if (model.Members.Count == 1) {
                    CreateMemberView(model, target, mapView);
                }
                else {
                    CreateGroupMemberView(model, target, mapView, canvas, config);
                }
            }
        }

        private void CreateMemberView(TeamMembersGroupModel group, int target, ITeamGameCycleMapView mapView) {
            var member = group.Members.First();
            var childView = _uiFactory.Create<ITeamGameCycleMemberView>(_pathResolver.GetTeamGameCycleMateIconPath());
            childView.SetData(member, target);
            mapView.AddMemberView(childView);
        }

        private void CreateGroupMemberView(TeamMembersGroupModel group, int target, ITeamGameCycleMapView mapView, ContainerNode canvas, TeamsGameCycleConfig config) {
            var groupMemberViews = new List<ITeamGameCycleGroupMemberView>();

            // Group icons are ordered by ascending progress, while the tooltip list is ordered
            // descending.
            foreach (var member in group.Members.OrderBy(x => x.PersonalGoalProgress))
            {
                var memberView = _uiFactory.Create<ITeamGameCycleGroupMemberView>(_pathResolver.GetTeamGameCycleGroupedMateIconViewPath());
                memberView.SetData(member);
                groupMemberViews.Add(memberView);
            }

            var view = _uiFactory.Create<ITeamGameCycleMembersGroupView>(_pathResolver.GetTeamGameCycleGroupViewPath());
            var tooltip = _uiFactory.Create<ITeamGameCycleGroupTooltip>(_pathResolver.GetTeamGameCycleGroupTooltipPath());
            var list = group.Members.OrderByDescending(x => x.PersonalGoalProgress).ToList();
            
            tooltip.SetData(list, group.Position, target, canvas, config);
            
            view.SetData(groupMemberViews, tooltip, group.Position, target);
            
            mapView.AddMembersGroupView(view, tooltip);
        }

        
        private ITeamGameCyclePlayerView CreatePlayerView(TeamMemberModel model, int target)
        {
            var view = _uiFactory.Create<ITeamGameCyclePlayerView>(_pathResolver.GetTeamGameCyclePlayerIconPath());
            
            view.SetData(model, target);

            return view;
        }
        
        /// <summary>
        /// Places milestones at equal steps along the target, whatever their own Target values are;
        /// target 1000 with 4 milestones gives positions 250, 500, 750 and 1000. A milestone counts
        /// as last when its Target equals the largest Target.
        /// </summary>
        private void AddMilestoneViews(TeamGameCycleModel model, ITeamGameCycleMapView view, ContainerNode playerContainer)
        {
            var milestones = model.Milestones;
            var target = model.Info.PersonalGoalTarget;
            var currentProgress = model.Me.PersonalGoalProgress;
            var milestoneViews = new Dictionary<int, ITeamGameCycleMilestoneView>();
            var milestoneLabelViews = new List<ITeamGameCycleMilestonePointerView>();
            var stepLength = (float) target / milestones.Count;
            var max = milestones.Max(m => m.Target);

            for (var i = 0; i < milestones.Count; i++)
            {
                var milestoneModel = milestones[i];
                var isLast = milestoneModel.Target == max;
                var milestoneView = _uiFactory.Create<ITeamGameCycleMilestoneView>(_pathResolver.GetTeamGameCycleMilestoneViewPath());
                
                milestoneView.Setup(stepLength * (i + 1), target, milestoneModel.Index, milestoneModel.Rewards.Count, isLast);

                // Reached and ReadyToCollect share the same look; any other status throws.
                switch (milestoneModel.Status)
                {
                    case TeamGameCycleMilestoneStatus.Locked:
                        milestoneView.SetLocked();
                        break;
                    case TeamGameCycleMilestoneStatus.Reached:
                    case TeamGameCycleMilestoneStatus.ReadyToCollect:
                        milestoneView.SetReadyToCollect();
                        break;
                    case TeamGameCycleMilestoneStatus.Collected:
                        milestoneView.SetCollected();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException($"Cannot handle status {milestoneModel.Status}");
                }

                // Keyed by the milestone's Index, which is the key the controller uses to find
                // reward components and collected milestones; a repeated Index makes
                // Dictionary.Add throw.
                milestoneViews.Add(milestoneModel.Index, milestoneView);

                var labelView = _uiFactory.Create<ITeamGameCycleMilestonePointerView>(_pathResolver.GetTeamGameCycleMilestonePointerViewPath());

                // The pointer is placed at the same equal step as its milestone but also receives
                // the player's real progress and the milestone's own Target.
                labelView.Setup(stepLength * (i + 1), target, currentProgress, milestoneModel.Target, isLast);
                
                milestoneLabelViews.Add(labelView);
            }
            
            view.AddMilestones(milestoneViews);
            
            view.AddPointers(milestoneLabelViews);
        }

        /// <summary>
        /// Walks mates from highest VisualProgress down, comparing each one only with the most
        /// recent group, whose key is counter. A mate within MemberSize of that group's map
        /// position joins it if both share ReachedMilestoneIndex. If they differ, the mate starts a
        /// new group shifted one icon width lower. A mate farther away starts a new group at its
        /// own progress.
        /// </summary>
        private static Dictionary<int, TeamMembersGroupModel> GroupMembers(
            IReadOnlyList<TeamMemberModel> members, 
            ITeamGameCycleMapView view,
            int target)
        {
            int counter = 0;
            var groupPositions = new Dictionary<int, TeamMembersGroupModel>();
            var groupingWidth = view.MemberSize;
            // Map distance between progress 0 and progress 1, used to convert an icon width into
            // progress units.
            var step = view.CalculateMemberPosition(0) - view.CalculateMemberPosition(1);
            
            foreach (var member in members.OrderByDescending(x => x.VisualProgress))
            {
                var position = view.CalculateMemberPosition(member.VisualProgress / target);

                if (!groupPositions.ContainsKey(counter))
                {
                    groupPositions.Add(counter, new TeamMembersGroupModel(member.VisualProgress, member.ReachedMilestoneIndex, new List<TeamMemberModel> {member}));
                }
                
                else if (Math.Abs(view.CalculateMemberPosition(groupPositions[counter].Position / target) - position) <= groupingWidth)
                {
                    if (groupPositions[counter].ReachedMilestoneIndex == member.ReachedMilestoneIndex) {
                        groupPositions[counter].Members.Add(member);
                    }
                    else {
                        counter += 1;
                        // Shift in progress units is target * width / step; with target 1000,
                        // width 50 and step 2000 the new group sits 25 below the previous one.
                        groupPositions.Add(counter, new TeamMembersGroupModel(groupPositions[counter-1].Position - target * groupingWidth / step, member.ReachedMilestoneIndex, new List<TeamMemberModel> {member}));
                    }
                }
                else
                {
                    counter += 1;
                    groupPositions.Add(counter, new TeamMembersGroupModel(member.VisualProgress, member.ReachedMilestoneIndex, new List<TeamMemberModel> {member}));
                }

                // Overwrites the mate's VisualProgress with its group position, which later reads
                // of these models will see.
                member.VisualProgress = groupPositions[counter].Position;
            }

            return groupPositions;
        }
    }
}
