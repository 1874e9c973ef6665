using System;
using BB.Assets;

namespace BB.Features.FeaturedDocks.Views
{
    /// <summary>
    /// The banner of a dock icon; each As method switches it to one look.
    /// </summary>
    public interface IBannerView : IContentView
    {
        void AsNew();

        void AsElite();

        void AsSale(TimeSpan time, string header = "");

        void AsClosing(TimeSpan time);

        void AsClassic();

        void AsHighRoller();

        void AsDefault();
    }
}
