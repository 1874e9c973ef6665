/*
 * Per-screen record kept by ScreenTracker. The view is fixed, the name can change through
 * UpdateScreen, and Added is true while the node is attached.
 */
using BB.Assets;

namespace BB.ScreenTracking
{
    class TrackableScreenParams
    {
        public readonly IContentView View;

        public bool Added;

        public string ScreenName;

        public TrackableScreenParams(IContentView view, string screenName)
        {
            View = view;
            ScreenName = screenName;
        }
    }
}
