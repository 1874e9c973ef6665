/*
 * Presenter contract for the special dish banner. Setup supplies the view, the dish model and an
 * expiration countdown. Start, Stop, SetupSpecial and SetSpecialExpired then act on that banner.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Utils;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal interface IChefSpecialDishBannerPresenter
    {
        public event Action Clicked;
        public void Setup(IChefSpecialDishBannerView view, SpecialDishModel specialDish, ICountdown expirationCountdown);
        public void Start();
        public void Stop();
        public void SetupSpecial(SpecialDishModel model);
        public void SetSpecialExpired();
    }
}
