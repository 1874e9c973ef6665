using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Features.Teams.Common.Models
{
    /// <summary>
    /// Full team cycle state: the current user, mates, team, cycle info, milestones and gift
    /// request data.
    /// </summary>
    public class TeamGameCycleModel
    {
        public readonly TeamMemberModel Me;
        public readonly IReadOnlyList<TeamMemberModel> Mates;
        public readonly TeamModel Team;
        public readonly TeamGameCycleInfo Info;
        public readonly IReadOnlyList<TeamGameCycleMilestoneModel> Milestones;
        public readonly IReadOnlyList<TeamGameCycleMilestoneModel> PreviousCycleMilestones;
        public readonly TeamGiftRequestInfoModel GiftRequestInfo;
        
        public TeamGameCycleModel(TeamMemberModel me, IReadOnlyList<TeamMemberModel> mates,
            TeamModel team, TeamGameCycleInfo info,
            IReadOnlyList<TeamGameCycleMilestoneModel> milestones, IReadOnlyList<TeamGameCycleMilestoneModel> previousCycleMilestones, TeamGiftRequestInfoModel giftRequestInfo)
        {
            Me = me;
            Mates = mates;
            Team = team;
            Info = info;
            Milestones = milestones;
            PreviousCycleMilestones = previousCycleMilestones;
            GiftRequestInfo = giftRequestInfo;
        }

        /// <summary>
        /// Null or empty milestone lists are treated as having no milestones.
        /// </summary>
        public bool HasReadyToCollectMilestones =>
            HasMilestones && Milestones.Any(x => x.Status == TeamGameCycleMilestoneStatus.ReadyToCollect);
        
        public bool HasLockedMilestones => HasMilestones && Milestones.Any(x => x.Status == TeamGameCycleMilestoneStatus.Locked);
        
        /// <summary>
        /// Like the checks above, null previous milestones are treated as having none, as on
        /// Default.
        /// </summary>
        public bool HasPreviousCycleRewards => !PreviousCycleMilestones.IsNullOrEmpty();

        public bool HasMilestones => !Milestones.IsNullOrEmpty();

        /// <summary>
        /// Placeholder state with an empty team and every other part null; only the
        /// milestone checks can be used on it.
        /// </summary>
        public static readonly TeamGameCycleModel Default = new TeamGameCycleModel(null, null, new TeamModel(), null, null, null, null);
    }
}
