// Stand-in for the Monosyne game engine: the event carrying text typed into a node.
namespace Monosyne.Events
{
    /// <summary>Text typed by the player, sent to the focused node.</summary>
    public class TextEvent : Event
    {
        public TextEvent(string text)
        {
            Text = text;
        }


        public string Text { get; }
    }
}
