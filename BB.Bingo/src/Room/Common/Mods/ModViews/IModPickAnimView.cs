/*
 * Playable pick animation view that also accepts text to display.
 */
using BB.Bingo.Common.Views;

namespace BB.Bingo.Room.Common.Mods.ModViews
{
    public interface IModPickAnimView : IPlayableContentView
    {
        void SetText(string text);
    }
}
