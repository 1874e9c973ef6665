/*
 * Declares the update-check route and the bodies sent over it. The client sends its app id,
 * version, channel and platform. The answer says whether a newer version exists and gives its
 * size, file name and download URL.
 */
using lornerex.App.Web;
using System.Reflection;

namespace lornerex.App.Server.Update.API
{
    /// <summary>Update server routes, resolved against bbAppServer.SERVER like the localisation ones.</summary>
    public static class Controller
    {
        /// <summary>
        /// Relative path api/update/check, typed by its request and response classes.
        /// </summary>
        public static bbHttpMethod<CheckUpdate_Request, CheckUpdate_Response> CheckUpdate = new bbHttpMethod<CheckUpdate_Request, CheckUpdate_Response>("api/update/check");
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class CheckUpdate_Request : bbHttpAPIRequest
    {
        public string AppID { get; set; } = "";
        public long Version { get; set; }
        /// <summary>
        /// Defaults to the User channel when the caller does not set one.
        /// </summary>
        public bbUpdateChannel Channel { get; set; } = bbUpdateChannel.User;
        public string Platform { get; set; } = "";
    }

    /// <summary>Answer of the update check; UpdateAvailable only with a newer Version.</summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class CheckUpdate_Response : bbHttpAPIResponse
    {
        public bool UpdateAvailable { get; set; }
        public long Version { get; set; }
        public long FileSize { get; set; }
        public string DownloadUrl { get; set; } = "";
        public string FileName { get; set; } = "";
    }
}
