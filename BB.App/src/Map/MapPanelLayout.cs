/*
 * Canvas name strings for the map panel layout; the code uses the string values, not the field
 * names.
 */
namespace BB.App.Map
{
    public static class MapPanelLayout
    {
        public const string LeftPanelCanvas = "left_panel_canvas";
        public const string FeaturedCanvas = "featured_canvas";
        public const string PopupCanvas = "popup_canvas";
        public const string PostcardCanvas = "postcard_canvas";
        public const string TopPanelCanvas = "top_panel_canvas";
        public const string SharedTutorialLowerCanvas = "shared_tutorial_lower_canvas";
        public const string SharedTutorialUpperCanvas = "shared_tutorial_upper_canvas";
        public const string TutorialLowerCanvas = "tutorial_lower_canvas";
        public const string TutorialUpperCanvas = "tutorial_upper_canvas";
        public const string SidePanelCanvas = "side_panel_canvas";
        /// <summary>
        /// WorldCanvas is the one value that is neither suffixed with _canvas nor otherwise
        /// decorated, so it cannot be built from a shared pattern.
        /// </summary>
        public const string WorldCanvas = "world";
        public const string UserInterfaceCanvas = "user_inteface";
    }
}
