/*
 * Extends the mini-game view with the slots main screen contract. It raises bet up, bet down and
 * spin-stop click events and exposes a paytable. It also sets the bet, plays bet sounds, runs
 * awaitable big win and win meter animations, and takes tooltips.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Bingo.RoomModules.MiniGames.Common.Views;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable.Views;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Switchers;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Reels;
using Monosyne.Units.Geometry;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Assets;
using Monosyne.Visual3.Rendering;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    internal interface ISlotsMiniGameMainView : IMiniGameView
    {
        event Action BetUpClicked;
        event Action BetDownClicked;
        event Action SpinStopClicked;
        
        IPaytableComponent Paytable { get; }
        
        void SetBet(MiniGameBetModel bet);
        
        /// <summary>
        /// Takes one of the BetSoundType kinds, so bet sounds are chosen by the caller.
        /// </summary>
        void PlayBetSound(BetSoundType soundType);
        
        Task AnimateBigWinAsync();
        
        /// <summary>
        /// The Htg variant also takes a collection item view and an Htg city title view.
        /// </summary>
        Task AnimateHtgBigWinAsync(IContentView collectionItem, IHtgCityTitleView cityTitle);

        /// <summary>
        /// Animates the win meter for one reward model; HideWinMeter clears it synchronously.
        /// </summary>
        Task AnimateWinMeterAsync(RewardModel reward);
        
        void HideWinMeter();
        
        /// <summary>
        /// The button gets both a state from SpinStopButtonState and a separate enabled flag.
        /// </summary>
        void ToggleSpinStopButton(SpinStopButtonState state, bool isEnabled);

        void AddTooltip(ISlotsMiniGameTooltipView tooltip);
    }
}
