/*
 * Pick animation view whose only addition is a text setter that adds a leading plus sign, so "50"
 * is shown as "+50".
 */
using BB.Bingo.Common.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Common.Mods.ModViews
{
    public class ModPickAnimView : PlayableContentView, IModPickAnimView
    {
        public ModPickAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public void SetText(string text)
        {
            Content.ChangeText($"+{text}");
        }
    }
}
