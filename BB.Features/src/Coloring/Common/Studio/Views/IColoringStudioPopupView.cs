/*
 * Defines the coloring studio popup as a content view that yields a Unit result and also exposes
 * the nodes the studio tutorial points at. The view raises events for clicks on rules, drawings,
 * tabs, the balance and the donation button. A presenter drives it back through setters and
 * awaitable steps such as showing, page flips and album completion.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Coloring.Common.Studio.Components;
using BB.Features.Coloring.Common.Studio.Sounds;
using BB.Features.Coloring.Common.Tutorial.Common;
using BB.Features.Views.Components;
using BB.Assets;
using Monosyne;

namespace BB.Features.Coloring.Common.Studio.Views
{
    internal interface IColoringStudioPopupView : IContentViewWithResult<Unit>, IColoringTutorialStudioElementsHolder
    {
        event Action RulesButtonClicked;
        /// <summary>
        /// Single and double clicks on a drawing are separate events, and both carry an int that
        /// identifies the drawing.
        /// </summary>
        event Action<int> DrawingClicked;
        event Action<int> DrawingDoubleClicked;
        event Action<int> TabClicked;
        event Action ColoringItemBalanceButtonClicked;
        event Action DonationButtonClicked;
        IDictionary<int, IColoringDrawingPreviewButtonComponent> DrawingComponents { get; }
        IColoringBonusDrawingButtonComponent BonusDrawingComponent { get; } 
        IDictionary<int, IColoringTabComponent> TabComponents { get; }
        IColoringSelectedDrawingComponent SelectedDrawingComponent { get; }
        IVisibleRewardsComponent AlbumRewardsComponent { get; }
        IColoringSoundPlayer SoundPlayer { get; }
        /// <summary>
        /// The parameter is the double-click interval in milliseconds.
        /// </summary>
        void SetupDoubleClick(int doubleClickIntervalMs);
        void SetProgress(int value);
        /// <summary>
        /// Async form of SetProgress that takes a duration in milliseconds and a cancellation
        /// token.
        /// </summary>
        Task SetProgressAsync(int value, int durationMs, CancellationToken token);
        void SetColoringItems(int value);
        void SetupDonationButton(bool isVisible);
        void BlockControls(bool isBlocked);
        Task WaitUntilShowedAsync();
        /// <summary>
        /// Gets both the tab being left and the tab being opened.
        /// </summary>
        Task FlipPageAsync(int previousTab, int nextTab, CancellationToken token);
        void ShowDrawings();
        Task CompleteAlbumAsync();
        void SwitchBalanceButton(bool isBalanceNotEmpty);
    }
}
