/*
 * Declares a disposable group of gift views, filled from an array of MidTierGiftModel. Each gift
 * view takes a single model through its own SetData.
 */
using System;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal interface IChefTiersMapMidTierGiftsComponent : IDisposable
    {
        IChefTiersMapMidTierGiftView[] MidTierGiftViews { get; }
        
        void SetData(MidTierGiftModel[] midTierGifts);
    }
}
