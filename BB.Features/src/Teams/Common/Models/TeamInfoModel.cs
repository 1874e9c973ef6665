/*
 * Team data extended with an own-team flag and the viewer's level, which together decide level
 * eligibility and whether joining is possible.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamInfoModel : TeamModel
    {
        private readonly long _myLevel;
        public readonly bool IsMyTeam;

        public TeamInfoModel(TeamModel model, bool isMyTeam, long myLevel)
        {
            Id = model.Id;
            Name = model.Name;
            Description = model.Description;
            LogoId = model.LogoId;
            Type = model.Type;
            Role = model.Role;
            MembersCount = model.MembersCount;
            MembersCapacity = model.MembersCapacity;
            // Restrictions is readonly and is created by the base constructor, so only its min
            // level is copied across, not the object itself.
            Restrictions.MinLevelToJoin = model.Restrictions.MinLevelToJoin;
            Created = model.Created;
            
            IsMyTeam = isMyTeam;
            _myLevel = myLevel;
        }

        public bool IsAllowedByLevel => _myLevel >= Restrictions.MinLevelToJoin;
        /// <summary>
        /// Public teams need a free slot, private teams ignore capacity, and both must pass the
        /// level check. For example, a public team at 50/50 gives false, and a private team at
        /// 50/50 gives true when the level allows it.
        /// </summary>
        public bool CanJoin => ((IsPublic && !IsFull) || IsPrivate) && IsAllowedByLevel;
    }
}
