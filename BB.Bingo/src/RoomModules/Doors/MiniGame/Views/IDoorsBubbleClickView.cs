/*
 * Content view for the click bubble, displayed by Show.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public interface IDoorsBubbleClickView : IContentView
    {
        void Show();
    }
}
