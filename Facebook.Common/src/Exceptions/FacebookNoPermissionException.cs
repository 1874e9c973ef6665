/*
 * Reports missing permissions with their names joined by commas as the message, so ("email",
 * "user_likes") gives "email,user_likes". The same list is kept in a private field that only the
 * private setter writes.
 */
namespace Facebook.Common.Exceptions
{
    using System.Collections.Generic;

    public class FacebookNoPermissionException : FacebookException
    {
        private IEnumerable<string> _permissions;

        private IEnumerable<string> Permissions
        {
            set
            {
                _permissions = value;
            }
        }

        public FacebookNoPermissionException(params string[] permissions)
            : base(string.Join(",", permissions))
        {
            Permissions = permissions;
        }
    }
}
