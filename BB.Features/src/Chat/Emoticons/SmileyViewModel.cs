/*
 * Holds where one smiley is drawn and derives its animation resource name from the id; for
 * example, id 7 gives mc7_anim.
 */
using BB.Features.Chat.Emoticons.Views;
using Monosyne;

namespace BB.Features.Chat.Emoticons
{
    public class SmileyViewModel
    {
        public readonly int Id;
        public readonly string ResourceId;
        public readonly Vector2D Position;
        public readonly Monosyne.Size Size;


        public SmileyViewModel(int id, Vector2D position, Monosyne.Size size)
        {
            Id = id;
            ResourceId = AnimEmoticons.GetEmoticonId(id);
            Position = position;
            Size = size;
        }
    }
}
