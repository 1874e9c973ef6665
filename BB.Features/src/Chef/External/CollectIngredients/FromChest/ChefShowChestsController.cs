/*
 * Plays the chest-opening sequence of a popup as a controller that completes with Unit.Nothing
 * once the sequence ends. OnStart subscribes to the popup's skip, skip-appeared and chest-button
 * events, then runs either the slow path or the fast path. The slow path opens each group's chests
 * one by one, and the fast path shows each group at once and then a summary. A linked cancellation
 * source, cancelled by skip or chest clicks, cuts the current wait or opening short. After each
 * await the controller checks IsControllerDead and stops the sequence if it is set.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefShowChestsController<TChestsGroupModel> : ControllerWithResultBase where TChestsGroupModel : ChefChestsGroupModel
    {
        private readonly IChefAnalytics _chefAnalytics;

        private readonly Parameters _parameters;

        private readonly IChefCollectIngredientsFromChestPopupBase _popup; 

        /// <summary>
        /// Set by the skip event, reset at the start of each group in the slow path, and read
        /// before each remaining chest of the group.
        /// </summary>
        private bool _isSkipClicked;
        /// <summary>
        /// Created only in OnStart, so the click handlers that cancel it expect OnStart to have
        /// run; OnDispose disposes it through a null-tolerant call.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _openChestCancellationTokenSource;

        public ChefShowChestsController(IChefAnalytics chefAnalytics, Parameters parameters)
        {
            _chefAnalytics = chefAnalytics;
            _parameters = parameters;
            _popup = parameters.Popup;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Linked to StopToken, so stopping the controller also cancels any chest wait or
            // opening that uses this source's token.
            _openChestCancellationTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);

            _popup.SkipClicked += OnSkipClicked;
            _popup.SkipAppeared += OnSkipAppeared;
            _popup.ChestButtonClicked += OnChestButtonClicked;

            // Awaited so that Complete runs only after the chosen sequence ends.
            await (_parameters.IsFastShowing
                ? ShowWithSummaryFastAsync()
                : ShowWithSummaryAsync());

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _popup.SkipClicked -= OnSkipClicked;
            _popup.SkipAppeared -= OnSkipAppeared;
            _popup.ChestButtonClicked -= OnChestButtonClicked;
        }

        protected override void OnDispose()
        {
            _openChestCancellationTokenSource.DisposeIfNotNull();
        }

        private void OnSkipClicked()
        {
            _isSkipClicked = true;
            // Cancelling only ends the current wait or opening early; the remaining chests are
            // skipped at the top of the next iteration in OpenRestChestsAsync.
            _openChestCancellationTokenSource.Cancel();
            // The reported count sums regular chests over all groups, not only the current one.
            _chefAnalytics.SendSkipChestClicked(_parameters.Model.ChefId,
                _parameters.Model.ChestsGroups.Sum(g => g.RegularChestsCount));
        }

        private void OnSkipAppeared()
        {
            _chefAnalytics.SendSkipChestAppearedImpression(_parameters.Model.ChefId);
        }

        private void OnChestButtonClicked()
        {
            // Unlike skip, this leaves _isSkipClicked unset, so the sequence moves on to the next
            // chest sooner instead of skipping the rest.
            _openChestCancellationTokenSource.Cancel();
        }

        private async Task ShowWithSummaryAsync()
        {
            // Open all the chest one at a time
            var groupIndex = 0;
            while (groupIndex < _parameters.Model.ChestsGroups.Count)
            {
                // skip chest only per group
                _isSkipClicked = false;

                var currentChestsGroupModel = _parameters.Model.ChestsGroups[groupIndex];
                // Example: a group of 3 chests gives 2, so chests 1 and 2 are optional; a single
                // chest gives 0, and only the first chest is opened.
                var chestsMaxIndex = currentChestsGroupModel.Chests.Count - 1;

                // The using scope ends the group on the popup even when a break leaves the loop
                // early.
                using (_popup.StartChestsGroup(groupIndex))
                {
                    // Open first chest
                    await OpenFirstChestAsync(groupIndex, chestsMaxIndex);
                    if (IsControllerDead)
                    {
                        break; // Controller is dead, close popup
                    }

                    // The rest chests are optional
                    if (chestsMaxIndex >= 1)
                    {
                        await OpenRestChestsAsync(chestsMaxIndex, currentChestsGroupModel);
                        if (IsControllerDead)
                        {
                            break; // Controller is dead, close popup
                        }
                    }
                }

                groupIndex++;
            }
        }

        private async Task OpenFirstChestAsync(int groupIndex, int chestsMaxIndex)
        {
            using (_popup.BlockEvents())
            {
                // Only the first group is flagged as first, which the popup receives as a boolean.
                await _popup.OpenFirstChestAsync(groupIndex == 0, StopToken);
                if (IsControllerDead)
                {
                    return; // Controller is dead, close popup
                }

                // The skip button appears only when more chests follow; a single-chest group hides
                // its chest view instead.
                if (chestsMaxIndex > 0)
                {
                    _popup.ShowSkipButton();
                }
                else
                {
                    await _popup.HideCurrentChestViewAsync();
                }
            }
        }

        private async Task OpenRestChestsAsync(int chestsMaxIndex, TChestsGroupModel currentChestsGroupModel)
        {
            for (var chestIndex = 1; chestIndex <= chestsMaxIndex; chestIndex++)
            {
                // The token is read again on each iteration rather than once before the loop.
                var openChestToken = _openChestCancellationTokenSource.Token;

                if (_isSkipClicked)
                {
                    // Uses the indexed Where overload. Example: at chestIndex 2 in a group of 4,
                    // chests 2 and 3 are handed to SkipAsync, and then the loop ends.
                    var chestsToSkip = currentChestsGroupModel.Chests.Where((_, i) => i >= chestIndex);
                    await _popup.SkipAsync(chestsToSkip, openChestToken);
                    break;
                }

                // The pause between chests lasts SwitchIntervalMs, measured on the game's frame
                // pulse and bound to openChestToken, so a skip or chest click can end it.
                await GameTimer.Wait(_parameters.SwitchIntervalMs, ViewContext.View.Game.FramePulse)
                    .WithFastCancellationSafe(openChestToken);
                if (IsControllerDead)
                {
                    return; // Controller is dead, close popup
                }

                await _popup.ContinueOpeningAsync(chestIndex, openChestToken);
                if (IsControllerDead)
                {
                    return; // Controller is dead, close popup
                }
            }
        }

        private async Task ShowWithSummaryFastAsync()
        {
            // Only the first group's ribbon call gets true.
            var isFirstGroup = true;
            
            var groupIndex = 0;
            while (groupIndex < _parameters.Model.ChestsGroups.Count)
            {
                using (_popup.StartChestsGroup(groupIndex))
                {
                    // Input is blocked until both the chest group and its ribbon have finished
                    // showing.
                    using (_popup.BlockEvents())
                    {
                        // Wait both to draw chest, and to show first ribbon
                        await Task.WhenAll(
                            _popup.ShowChestGroupFastAsync(),
                            _popup.ShowRibbonAsync(isFirstGroup)
                        );
                        if (IsControllerDead)
                        {
                            return; // Controller is dead, close popup
                        }
                    }
                }
                
                isFirstGroup = false;

                groupIndex++;
            }

            // Only the fast path ends with a summary; the slow path finishes after the last group.
            await _popup.ShowSummaryAsync(StopToken);
        }

        /// <summary>Immutable parameters of ChefShowChestsController.</summary>
        internal class Parameters
        {
            public readonly ChefCollectIngredientsFromChestPopupModelBase<TChestsGroupModel> Model;
            public readonly IChefCollectIngredientsFromChestPopupBase Popup;
            public readonly bool IsFastShowing;
            /// <summary>
            /// Delay in milliseconds between opening successive chests of a group on the slow path.
            /// </summary>
            public readonly int SwitchIntervalMs;

            public Parameters(ChefCollectIngredientsFromChestPopupModelBase<TChestsGroupModel> model,
                IChefCollectIngredientsFromChestPopupBase popup, bool isFastShowing, int switchIntervalMs)
            {
                Model = model;
                Popup = popup;
                IsFastShowing = isFastShowing;
                SwitchIntervalMs = switchIntervalMs;
            }
        }
    }
}
