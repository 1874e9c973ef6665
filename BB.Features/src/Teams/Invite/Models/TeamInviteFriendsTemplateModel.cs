/*
 * Data for one friend cell in the invite list; every field is fixed at construction except
 * IsSelected, which the cell view writes when its checkbox is clicked.
 */
using BB.Features.User.Models;

namespace BB.Features.Teams.Invite.Models
{
    public class TeamInviteFriendsTemplateModel
    {
        public readonly int Level;
        public readonly int FrameId;
        public readonly UserProfileModel Profile;
        public readonly bool IsSelectable;
        public readonly bool HasValidLevel;
        
        public bool IsSelected;

        public TeamInviteFriendsTemplateModel(int level, int frameId, UserProfileModel profile, bool isSelectable, bool hasValidLevel)
        {
            Level = level;
            FrameId = frameId;
            Profile = profile;
            IsSelectable = isSelectable;
            HasValidLevel = hasValidLevel;
        }
    }
}
