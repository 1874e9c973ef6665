/*
 * Drives the milestone tier animations by switching named states on the "milestones_summary"
 * component. It also turns that node's "showRewards" event into the ShowRewardsRequested C# event.
 * SetCompletedMilestoneType must run before ShowCompleteMilestoneAsync and
 * HideCompleteMilestoneAsync, because both build their state names from the stored value. The
 * finish states use the place value instead.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary.Views
{
    internal class HorseRaceSummaryMilestonesView : RoundSummaryPartialViewBase, IHorseRaceSummaryMilestonesView
    {
        private readonly IControlComponentHolder _milestonesStates;
        /// <summary>
        /// Holds the numeric enum value used in the milestone state names. It stays 0 until
        /// SetCompletedMilestoneType is called.
        /// </summary>
        private int _completeMilestoneTypeValue;

        /// <summary>
        /// Starts with an empty handler, so raising the event never meets a null delegate.
        /// </summary>
        public event Action ShowRewardsRequested = () => { };
        
        public HorseRaceSummaryMilestonesView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _milestonesStates = rootNode.FindById<IControlComponentHolder>("milestones_summary");

            // Each "showRewards" event from the node raises ShowRewardsRequested, which the
            // milestone state awaits before flying rewards.
            rootNode.FindById<ContainerNode>("milestones_summary").AddEventHandler("showRewards", e =>
            {
                ShowRewardsRequested();
            });
        }

        public void SetCompletedMilestoneType(HorseRaceMilestoneType type)
        {
            switch (type)
            {
                case HorseRaceMilestoneType.Skip:
                case HorseRaceMilestoneType.Reroll:
                case HorseRaceMilestoneType.Choice:
                    _completeMilestoneTypeValue = (int)type;
                    break;
                // Finish and any other types are rejected. Finish is shown through
                // ShowFinishTierAsync instead.
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "State is not supported");
            }
        }

        public Task ShowCompleteMilestoneAsync()
        {
            // The state name is "milestone" followed by the stored enum value, and the hide
            // variant below appends "_hide".
            return _milestonesStates.ToStateAsync($"milestone{_completeMilestoneTypeValue}");
        }
        
        public Task HideCompleteMilestoneAsync()
        {
            return _milestonesStates.ToStateAsync($"milestone{_completeMilestoneTypeValue}_hide");
        }

        public Task ShowFinishTierAsync(int place)
        {
            // Place 2 maps to "finish2", and the hide state is "finish2_hide".
            return _milestonesStates.ToStateAsync($"finish{place}");
        }

        public Task HideFinishTierAsync(int place)
        {
            return _milestonesStates.ToStateAsync($"finish{place}_hide");
        }
    }
}
