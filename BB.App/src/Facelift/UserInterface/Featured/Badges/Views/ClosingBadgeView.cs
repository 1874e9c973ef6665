/*
 * Wraps the closing badge scene and puts the remaining-time text into its closing_time_txt node.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Featured.Badges.Views
{
    public class ClosingBadgeView : ContentView, IClosingBadgeView
    {
        private readonly AbstractTextRendererNode _bannerClosingText;

        public ClosingBadgeView(ContainerNode content, IHierarchicContentManager contentManager)
            : base(content, contentManager)
        {
            // The lookup runs once in the constructor, so a scene without that node fails when the
            // view is built.
            _bannerClosingText = content.FindByIdAndVerify<AbstractTextRendererNode>("closing_time_txt");
        }

        public void SetEndTimeText(string time)
        {
            _bannerClosingText.SetText(time);
        }
    }
}
