/*
 * Mutable team description with a readonly restrictions object and derived flags for new, full,
 * private, public and default-logo state.
 */
using System;

namespace BB.Features.Teams.Common.Models
{
    public class TeamModel
    {
        public const string DefaultLogoId = "default";

        /// <summary>
        /// Shared static instance with Role None and otherwise the constructor defaults; its fields
        /// are public and writable, so any edit reaches every holder.
        /// </summary>
        public static readonly TeamModel None = new TeamModel{Role = TeamRole.None};
        
        public readonly TeamRestrictions Restrictions;

        public string Id;
        public string Name;
        public string Description;
        public string LogoId;
        public TeamType Type;
        public TeamRole Role;
        public int MembersCount;
        public int MembersCapacity;
        public DateTime Created;

        public bool IsDefaultLogo => LogoId == DefaultLogoId;

        /// <summary>
        /// Leaves Id null, so a freshly built model reports IsNewTeam true; the type starts as
        /// Public.
        /// </summary>
        public TeamModel()
        {
            Name = string.Empty;
            Description = string.Empty;
            LogoId = string.Empty;
            Type  = TeamType.Public;

            Restrictions = new TeamRestrictions();
        }

        public bool IsNewTeam => string.IsNullOrEmpty(Id);
        public bool IsLogoSelected => !string.IsNullOrEmpty(LogoId);
        /// <summary>
        /// Full once the count reaches capacity. With both at 0, as on a default model, this gives
        /// true.
        /// </summary>
        public bool IsFull => MembersCount >= MembersCapacity;
        public bool IsPrivate => Type == TeamType.Private;
        public bool IsPublic => Type == TeamType.Public;
       
    }
}
