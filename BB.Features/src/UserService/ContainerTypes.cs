/*
 * Lowercase string constants for the container type: app, fbcanvas, web and pwa.
 */
namespace BB.Features.UserService
{
    public static class ContainerTypes
    {
        #region Public Constants

        public const string App = "app";
        public const string FbCanvas = "fbcanvas";
        public const string Web = "web";
        public const string Pwa = "pwa";

        #endregion
    }
}
