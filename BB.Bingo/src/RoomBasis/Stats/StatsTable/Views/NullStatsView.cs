/*
 * Implements IStatsView with members that have no effect. Every setter and show or hide call is
 * empty, the placeholders are null and IsWinPatternsSupported is false. ShowMergedCityTooltipAsync
 * returns an already completed task. StatsTableController registers this type for the "stats"
 * layout slot before setting its real view.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Stats.StatsTable.Views
{
    internal class NullStatsView : NullContentViewBase, IStatsView
    {
        /// <summary>
        /// Nothing in this class raises either event. They exist only to fulfil the interface.
        /// </summary>
        public event Action PatternsButtonClicked;
        public event Action InfoButtonClicked;

        public ContainerNode RoundStatusPlaceholder { get; }
        public ContainerNode PatternsPlaceholder { get; }
        public bool IsWinPatternsSupported { get; }

        public void SetBingosLeft(int amount, bool withPuls, bool isUserPlayed, bool shouldShowFewBingosLeftBackground)
        {
        }

        public void SetPlayersData(int players, int cards, bool isUserPlayed)
        {
        }

        public void SetChestMultiplayer(int multiplayer)
        {
        }

        public void SetBingos(int amount, bool isUserPlayed)
        {
        }

        public void Reset()
        {
        }

        public void SetChestView(IContentView chest)
        {
        }

        public void SetDefaultView(IContentView defaultChest)
        {
        }

        public void DisableWinPatternsButton()
        {
        }

        public void SetMergedCityTooltipView(IMergedCityTooltipView tooltipView)
        {
        }

        public void ShowInfoButton()
        {
        }

        public void HideInfoButton()
        {
        }

        public Task ShowMergedCityTooltipAsync(float durationInMs, CancellationToken token)
        {
            return Task.CompletedTask;
        }
    }
}
