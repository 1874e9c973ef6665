/*
 * Scene control for the chat emoticon animation resource, whose child nodes are named from a
 * numeric emoticon id.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Chat.Emoticons.Views
{
    [SceneResource("external/features/chat/emoticons", "anim.object")]
    public class AnimEmoticons : UiControl
    {
        public const string AnimEmoticonNameFormat = "mc{0}_anim";
        
        
        public AnimEmoticons(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
        

        /// <summary>
        /// Builds that child name: 12 becomes mc12_anim.
        /// </summary>
        public static string GetEmoticonId(int id)
        {
            return string.Format(AnimEmoticonNameFormat, id);
        }
    }
}
