/*
 * Mutable friend model filled by DataExtensions.ToFriend; ToString shows only full name and id,
 * for example "FacebookFriend Ann Lee #42".
 */
namespace Facebook.Common.Model
{
    public class FacebookFriend
    {
        public string FirstName;
        public string LastName;
        public string FullName;

        public string Id;
        public bool IsAppUser;
        public string PictureUrl;

        public override string ToString()
        {
            return string.Format("FacebookFriend {0} #{1}", FullName, Id);
        }
    }
}
