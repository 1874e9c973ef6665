/*
 * Coming-soon banner view contract with two button events and a start animation. BlockEvents hands
 * back an IDisposable handle to the caller.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal interface ISpecialDishComingSoonBannerView : IContentView, IDisposableOwner
    {
        public event Action PlayVideoButtonClicked;
        public event Action SpecialDishButtonClicked;

        public IDisposable BlockEvents();

        public void PlayStartAnimation();
    }
}
