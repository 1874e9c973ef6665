/*
 * Pairs a permission name with its status; Granted is the status text to compare against.
 */
namespace Facebook.Common.DTO
{
    public class PermissionDto
    {
        public const string Granted = "granted";

        public string permission { get; set; }

        public string status { get; set; }
    }
}
