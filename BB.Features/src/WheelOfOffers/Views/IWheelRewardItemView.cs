/*
 * Item view that wraps another content view supplied through SetContent.
 */
using BB.Assets;

namespace BB.Features.WheelOfOffers.Views
{
    public interface IWheelRewardItemView : IContentView
    {
        void SetContent(IContentView view);
    }
}
