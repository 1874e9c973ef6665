/*
 * Flying sticker view that takes a title, a sticker container view and a view path to load;
 * AnimFly returns a bool.
 */
using BB.Assets;
using BB.Features.Albums.Common.Stickers.Views;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    public interface IFlyStickerView : IContentView
    {
        void SetTitle(string title);

        bool AnimFly();

        void SetStickerView(IStickerContainerTemplateView view);

        void HideReward();

        void LoadView(string path);
    }
}
