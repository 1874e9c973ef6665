/*
 * Blackout back view whose only action is playing the curtain.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.BlackOut.Views
{
    interface IBlackOutBackView : IContentView
    {
        void PlayCurtain();
    }
}
