/*
 * Crafting page view built on the album page view: back, rules and start click events, the special
 * event banner and magic wheel subviews, write-only tooltip and next-spin texts, an appear call,
 * and control of the start button.
 */
using System;
using BB.Features.Albums.Common.Layout.Infra;
using Monosyne;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public interface IAlbumCraftingPageView : IAlbumPageView
    {
        event Action BackClicked;
        
        event Action RulesClicked;

        event Action StartClicked;

        IFramePulse FramePulse { get; }

        ISpecialEventBannerView SpecialEventBanner { get; }

        IMagicWheelView MagicWheel { get; }

        string TooltipText { set; }

        string NextSpinIn { set; }

        void Appear();

        /// <summary>
        /// The flag chooses whether the disabled start button shows a timer.
        /// </summary>
        void DisableStart(bool withTimer);

        void EnableStart();
        void HideStart();

        /// <summary>
        /// Returns an IDisposable that the caller owns and must dispose.
        /// </summary>
        IDisposable FadeOut();
    }
}
