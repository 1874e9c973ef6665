/*
 * Purchasable pack view whose purchase event passes the view itself and whose info event has no
 * data. It adds button blocking, show/hide actions, rarity-land and progress actions, and promo
 * setters.
 */
using System;
using BB.Features.Views.Components;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Packs
{
    internal interface IPackView : IPackViewBase
    {
        event Action<IPackView> PurchaseButtonClicked;
        event Action InfoButtonClicked;
        
        AbstractNode RarityDestinationNode { get; }
        IRewardsComponent BadgeRewardComponent { get; }
        /// <summary>
        /// Id is settable, so it can be assigned after the view is created.
        /// </summary>
        int Id { get; set; }

        void BlockButtons();
        void UnblockButtons();

        AbstractAction GetShowAction();
        AbstractAction GetHideAction();
        AbstractAction GetRarityLandAction(int rarity);
        /// <summary>
        /// newProgress is nullable, so the action can be built with no progress value; the
        /// durations are in milliseconds.
        /// </summary>
        AbstractAction GetProgressUpdatedAction(
            int? newProgress, float rarityFlyDurationMs, float updateDurationMs);

        void Show();
        void Hide();
        void ShowExtraRewardBadge(DateTime endTime);
        void EnablePromoPrice(int newPrice, DateTime endTime);
        /// <summary>
        /// Both current and max are nullable, unlike SetProgress in the base interface.
        /// </summary>
        void UpdateProgress(int? current, int? max);
    }
}
