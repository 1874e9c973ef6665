/*
 * Round-summary partial view for grand milestone rewards. It takes a mode index and a tier number
 * and offers a container node where the rewards list is placed. It shows itself asynchronously and
 * raises an event when rewards can be shown.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views;

internal interface IWomenSoccerSummaryGrandMilestoneRewardsView : IRoundSummaryPartialView, IContentView, IDisposableOwner
{
    event Action ReadyToShowRewards;
    
    ContainerNode RewardsListPlaceholder { get; }
    
    void SetMode(int index);
    void SetTierNumber(int number);
    
    Task ShowAsync();
}
