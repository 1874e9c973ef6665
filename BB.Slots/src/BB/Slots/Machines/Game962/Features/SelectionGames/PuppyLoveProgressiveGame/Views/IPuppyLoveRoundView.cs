/*
 * Round view with arrays of prize and multiplier buttons, prize texts driven by prize-pool arrays,
 * and instructions shown or hidden per phase index.
 */
using BB.Slots.Features.SelectionGames.Views;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Models;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Views
{
    internal interface IPuppyLoveRoundView : ISelectionRoundView
    {
        ButtonNode[] PrizeButtons { get; }
        ButtonNode[] MultiplierButtons { get; }

        /// <summary>
        /// Dimming and setting texts both take the whole pools array rather than a single pool.
        /// </summary>
        void DimPrizeTexts(PuppyLovePrizePool[] pools);
        void SetPrizeTexts(PuppyLovePrizePool[] pools);
        void ShowInstruction(int phaseIndex);
        void HideInstruction(int phaseIndex);
    }
}
