/*
 * Contract for a share image template configured fluently. WithWin, WithSize and WithBackground
 * each return the interface so calls chain, and GenerateBitmapAsync then produces a bitmap image
 * from that setup.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Feed.Model;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Images;

namespace BB.Slots.Features.BigWinWheels.Views
{
    public interface IBigWinWheelsShareTemplateView : ISlotCityView, IContentView
    {
        IBigWinWheelsShareTemplateView WithWin(long winAmount, BigWinType winType);
        IBigWinWheelsShareTemplateView WithSize(Size size);
        IBigWinWheelsShareTemplateView WithBackground(IContentView background);

        Task<BitmapImage> GenerateBitmapAsync();
    }
}
