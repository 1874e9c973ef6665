/*
 * Sets the text of a badge whose content holds a node with id "badge_text"; if that node is
 * missing or not multiline bitmap text, SetText does nothing.
 */
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Badges.Views
{
    public class TextBadgeView : UiControl, ITextBadgeView
    {
        private const string BadgeTextId = "badge_text";
        
        public TextBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public void SetText(string text)
        {
            if (Content[BadgeTextId] is MultilineBitmapTextNode badgeText)
                badgeText.SetText(text);
        }
    }
}
