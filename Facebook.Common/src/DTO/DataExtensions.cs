/*
 * Converts a FriendDto into a FacebookFriend, copying id, names and install flag one to one. The
 * picture URL is read only when both picture and its data are present. When the DTO has neither a
 * first nor a last name, both are split out of the full name.
 */
namespace Facebook.Common.DTO
{
    using System;
    using Model;

    public static class DataExtensions
    {
        public static FacebookFriend ToFriend(this FriendDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            var newFriend = new FacebookFriend
                            {
                                Id = dto.id,
                                FullName = dto.name,
                                FirstName = dto.first_name,
                                LastName = dto.last_name,
                                IsAppUser = dto.installed,
                                PictureUrl = dto.picture != null && dto.picture.data != null ? dto.picture.data.url : null
                            };

            // Splits at the first space: "Ann Lee Roe" gives first "Ann" and last "Lee Roe". A
            // name without a space becomes the first name and leaves last null, and a null name
            // yields an empty first name.
            if (dto.first_name == null && dto.last_name == null)
            {
                var sp = dto.name ?? string.Empty;
                int index = sp.IndexOf(' ');
                if (index != -1)
                {
                    newFriend.FirstName = sp.Substring(0, index);
                    newFriend.LastName = sp.Substring(index + 1);
                    return newFriend;
                }
                newFriend.FirstName = sp;
            }

            return newFriend;
        }
    }
}
