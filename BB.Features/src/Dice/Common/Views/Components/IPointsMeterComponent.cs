/*
 * Declares the points meter view. It has a progress bar with placeholders for points and the
 * booster, a click event and bar state for the booster promo, and factories for the actions played
 * when dice, points or a booster are collected.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.Common.Views.Components
{
    internal interface IPointsMeterComponent : IContentView
    {
        event Action BoosterPromoClicked;
        
        ProgressBarNode ProgressBar { get; }
        AbstractNode PointsPlaceholder { get; }
        AbstractNode BoosterPlaceholder { get; }

        /// <summary>
        /// Hands back an IDisposable that the caller then holds.
        /// </summary>
        IDisposable DisableBoosterButton();
        /// <summary>
        /// The expiration is nullable, so the bar can be set with no end time.
        /// </summary>
        void SetBoosterBar(bool showPromo, DateTime? expiration);
        
        void SetProgress(int value, int maxValue);

        /// <summary>
        /// The dice-collected action depends on whether the double booster is active.
        /// </summary>
        AbstractAction GetDiceCollectedAction(bool isDoubleBoosterActivated);
        AbstractAction GetPointsCollectedAction();
        AbstractAction GetBoosterCollectedAction();
    }
}
