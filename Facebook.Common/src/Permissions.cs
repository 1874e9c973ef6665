/*
 * Splits a permission list by exact match on "publish_actions": GetWrite keeps only that entry and
 * GetRead keeps all others, in their original order.
 */
namespace Facebook.Common
{
    using System.Linq;

    public static class Permissions
    {
        public static string[] GetRead(string[] permissions)
        {
            return permissions.Where(p => p != "publish_actions").ToArray();
        }

        public static string[] GetWrite(string[] permissions)
        {
            return permissions.Where(p => p == "publish_actions").ToArray();
        }
    }
}
