/*
 * One power-up entry on the balance tile: it is given a StorePowerUpsModel and an icon, shows and
 * animates amounts, and raises Clicked with its node and model.
 */
using System;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.Store.Tabs.PowerUps.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    internal interface IPowerUpsBalanceItemView : IContentView
    {
        event Action<ContainerNode, StorePowerUpsModel> Clicked;
        StorePowerUpsModel Model { get; }
        void SetData(StorePowerUpsModel storePowerUpsModel, IContentView powerUpIcon);
        void PlayEnrollmentAnim(int amount);

        void UpdateAmountView(int amount);
    }
}
