/*
 * Balance tile holding power-up entries as content views, with calls keyed by PowerUpType and item
 * clicks forwarded with node and model.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.PowerUps.Models;
using BB.Features.Store.Tabs.PowerUps.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    internal interface IPowerUpsBalanceTileView : IContentViewWithOverriddenSize
    {
        event Action<ContainerNode, StorePowerUpsModel> ItemClicked;
        void PlayTitleAnimFor(PowerUpType type);
        /// <summary>
        /// Type-keyed form of IPowerUpsBalanceItemView.PlayEnrollmentAnim; UpdateAmountView below
        /// mirrors the item's method in the same way.
        /// </summary>
        void PlayEnrollmentAnim(PowerUpType type, int amount);

        void UpdateAmountView(PowerUpType type, int amount);
        void SetContentViews(List<IContentView> balanceTileContentViews);
    }
}
