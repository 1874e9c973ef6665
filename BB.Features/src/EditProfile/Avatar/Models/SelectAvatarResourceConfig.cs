/*
 * Plain fields for the avatar grid size and the list of avatar integers.
 */
namespace BB.Features.EditProfile.Avatar.Models
{
    public class SelectAvatarResourceConfig
    {
        public int rows;
        public int columns;
        public int[] avatars;
    }
}
