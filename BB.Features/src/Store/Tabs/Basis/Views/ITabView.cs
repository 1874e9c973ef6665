/*
 * Declares a disposable store tab view that exposes its ITabAnimator and ITileTableComponent.
 */
using System;
using System.Collections.Generic;
using BB.Features.Store.MainPopup.Views.TileTable;
using BB.Features.Store.Tabs.Basis.Views.Animations;
using Monosyne.Actions.Interval;

namespace BB.Features.Store.Tabs.Basis.Views
{
    internal interface ITabView : IDisposable
    {
        ITabAnimator TabAnimator { get; }
        ITileTableComponent TableComponent { get; }
        /// <summary>
        /// Takes the same parameters as ITileView.GetChangeStateAnimationAction but returns a list
        /// of actions.
        /// </summary>
        List<AbstractIntervalAction> GetChangeStateAnimationsActions(string componentName, string nodeName, string state);
        void PlayMostPopularBadge();
    }
}
