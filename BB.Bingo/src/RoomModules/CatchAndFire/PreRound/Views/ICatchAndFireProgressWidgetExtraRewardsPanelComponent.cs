/*
 * Declares the extra rewards panel, with separate extra and tier reward components and a timer
 * that counts to an expiration time.
 */
using System;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFireProgressWidgetExtraRewardsPanelComponent
    {
        IRewardsComponent ExtraRewardsComponent { get; }
        IRewardsComponent TierRewardsComponent { get; }

        void InitializeExtraRewardsTimer(DateTime expiration);
    }
}
