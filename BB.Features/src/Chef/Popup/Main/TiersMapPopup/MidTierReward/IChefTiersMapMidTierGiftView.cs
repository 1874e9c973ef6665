/*
 * Declares a mid-tier gift content view that owns disposables and is filled from a
 * MidTierGiftModel, which it exposes back as Model. It exposes containers for tooltip, gift,
 * credits and pantry badge and icon, plus the gift node, a state node and a pantry pass component.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.Common.PantryPass;
using BB.Features.Chef.Domain.Models;
using BB.Assets;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal interface IChefTiersMapMidTierGiftView : IContentView, IDisposableOwner
    {
        /// <summary>
        /// Passes the clicked view itself, so one handler can serve every view in
        /// IChefTiersMapMidTierGiftsComponent.MidTierGiftViews.
        /// </summary>
        event Action<IChefTiersMapMidTierGiftView> Clicked;

        MidTierGiftModel Model { get; }

        ContainerNode TooltipContainer { get; }
        ContainerNode GiftContainer { get; }
        AbstractNode GiftNode { get; }
        IControlComponentHolder GiftStateNode { get; }
        ContainerNode CreditContainer { get; }
        ICollectPantryPassComponent PantryPassComponent { get; }
        ContainerNode PantryBadgePlaceholder { get; }
        ContainerNode PantryPassIconPlaceholder { get; }

        void SetData(MidTierGiftModel midTierGift);
        /// <summary>
        /// The state animation and PlaySound both take a state string.
        /// </summary>
        Task AnimateStateAsync(string state);
        void PlaySound(string state);
        
        /// <summary>
        /// Credits are a long amount.
        /// </summary>
        void SetCreditsReward(long credits);
        /// <summary>
        /// The extra-dish reward takes a tier id, an int multiplier and a long period.
        /// </summary>
        void SetExtraDishMultiplierReward(int tierId, int multiplier, long period);

        void HidePantryPassButtons();

        /// <summary>
        /// Takes the chest skin as a string.
        /// </summary>
        void SetChestSkin(string skin);
    }
}
