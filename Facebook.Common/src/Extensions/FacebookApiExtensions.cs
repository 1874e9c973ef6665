/*
 * Asserts a permission remotely by fetching the token's current permissions through IFacebookApi.
 * It throws FacebookNoPermissionException naming the permission when it is absent.
 */
namespace Facebook.Common.Extensions
{
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Exceptions;

    public static class FacebookApiExtensions
    {
        public static async Task CheckRemotePermission(this IFacebookApi facebookApi, string accessToken, string permissionToAssert, CancellationToken token)
        {
            var currentPermissions = await facebookApi.GetCurrentPermissions(accessToken, token);
            // Exact, case-sensitive string match against the returned names.
            var hasPermission = currentPermissions.Contains(permissionToAssert);
            if (!hasPermission)
                throw new FacebookNoPermissionException(permissionToAssert);
        }
    }
}
