/*
 * The craft mini-game's main popup. It reports button clicks as events and lets the caller drive
 * its balance, round progress, map widget and spend animations through its methods.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Features.Craft.MiniGame.Views
{
    internal interface ICraftMiniGamePopupView : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable, IPopupViewBase
    {
        event Action SpendClicked;

        event Action RulesClicked;

        event Action MapClicked;

        event Action CloseClicked;

        CraftMiniGameConfig Config { get; }

        ContainerNode MarketPlaceholder { get; }

        ICraftRoundProgressView RoundProgressView { get; }

        void SetupConfig(CraftMiniGameConfig config);

        /// <summary>
        /// Returns an IDisposable, so a caller can scope the block with a using statement.
        /// </summary>
        IDisposable BlockControls();

        void SetRoundProgress(ICraftRoundProgressView roundProgressView);

        void SetBalance(int eventSymbolsBalance);

        /// <summary>
        /// Returns an action instead of setting the balance at once, as SetBalance does. The change
        /// from oldBalance to newBalance over durationMs can then be run in sequence with other
        /// actions.
        /// </summary>
        AbstractAction GetUpdateBalanceAction(int oldBalance, int newBalance, int durationMs);

        void SetMapWidgetProgress(int currentRound, int maxRoundNumber);

        Task ShowNotEnoughBalanceAsync();

        Task AnimateCompleteRoundAsync();

        Task AnimateStartSpendingAsync();

        Task AnimateEndSpendingAsync();
    }
}
