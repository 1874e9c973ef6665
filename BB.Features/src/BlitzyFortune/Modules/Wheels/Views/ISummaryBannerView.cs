/*
 * Base banner contract: a collect event, a show action, and hiding either synchronously or as an
 * awaited Task.
 */
using BB.Assets;
using Monosyne.Actions;
using System;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views
{
    internal interface ISummaryBannerView : IContentView
    {
        event Action CollectButtonClicked;

        AbstractAction GetShowBannerAction();

        void ShowBanner();

        void HideBanner();

        Task HideBannerAsync();
    }
}
