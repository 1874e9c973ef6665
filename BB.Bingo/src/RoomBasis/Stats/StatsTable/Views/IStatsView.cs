/*
 * Stats table view that combines bingo pattern presentation with content view members. It displays
 * bingos left, bingos, and player and card counts, each of which takes an isUserPlayed flag, plus
 * a chest multiplier. It hosts chest and default views, a round status placeholder, an info button
 * that can be shown or hidden and whose clicks raise an event, and a merged city tooltip. It can
 * also disable the win patterns button.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Stats.StatsTable.Views
{
    public interface IStatsView : IBingoPatternsPresentationView, BB.Assets.IContentView
    {
        event Action InfoButtonClicked;
        
        ContainerNode RoundStatusPlaceholder { get; }
        bool IsWinPatternsSupported { get; }
        void SetBingosLeft(int amount, bool withPuls, bool isUserPlayed, bool shouldShowFewBingosLeftBackground);
        void SetPlayersData(int players, int cards, bool isUserPlayed);
        void SetChestMultiplayer(int multiplayer);
        void SetBingos(int amount, bool isUserPlayed);
        void Reset();
        void SetChestView(IContentView chest);
        void SetDefaultView(IContentView defaultChest);
        void DisableWinPatternsButton();
        void ShowInfoButton();
        void HideInfoButton();
        void SetMergedCityTooltipView(IMergedCityTooltipView tooltipView);
        Task ShowMergedCityTooltipAsync(float durationInMs, CancellationToken token);
    }
}
