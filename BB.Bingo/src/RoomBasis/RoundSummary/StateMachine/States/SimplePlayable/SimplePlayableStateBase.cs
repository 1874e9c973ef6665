/*
 * Shared flow for a summary step that plays one mod's animation. On entering, it fetches the mod's
 * partial view, places it in the frame view and plays it with the mod's summary sound. On exit, it
 * hides the frame and disposes the mod view. Derived types choose the mod and implement
 * ShowRewardsAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Models.Rewards;
using Monosyne.Components;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.SimplePlayable
{
    public abstract class SimplePlayableStateBase :
            RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
        private readonly IFeatureModsSoundPlayerProvider _modsSoundPlayerProvider;

        protected abstract BingoModifiers Mod { get; }

        protected abstract Task ShowRewardsAsync(IReadOnlyCollection<RewardModel> rewards);

        protected SimplePlayableStateBase(RoundSummaryStateParameters parameters,
                                          IUiFactory uiFactory,
                                          IModsSummaryViewFactory modsSummaryViewFactory,
                                          IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
                                          IRoundSummaryCollectItemsHandler[] itemsHandlers)
                : base(parameters, uiFactory, itemsHandlers)
        {
            _modsSummaryViewFactory = modsSummaryViewFactory;
            _modsSoundPlayerProvider = modsSoundPlayerProvider;
        }

        protected IRoundSummaryPlayablePartialView ModView { get; private set; }

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var viewRequestResult = await _modsSummaryViewFactory
                                         .GetSummaryViewAsync<IRoundSummaryPlayablePartialView>(Mod,
                                          CancellationToken);

            // A cancelled request finishes the state without exiting, so OnExitingAsync never runs
            // against an unset ModView.
            if (viewRequestResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            ModView = viewRequestResult.Result;
            
            // The mod view serves both as the container that rewards fly into and as the frame's
            // content.
            StateView.SetFlyRewardContainer(ModView);
            StateView.SetView(ModView);
            await ShowModViewAsync();
            
            // If cancelled during playback, the state exits so the view is hidden and disposed
            // before finishing; a playback that is not cancelled leaves the state entered here.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
            }
        }

        protected override async Task OnExitingAsync()
        {
            await StateView.HideAsync();
            // The mod view is disposed only after the hide animation has completed.
            ModView.RemoveFromParent(ComponentRemoveMode.Dispose);

            await base.OnExitingAsync();
        }

        protected virtual Task ShowModViewAsync()
        {
            // The frame is set to its static look before the sound starts and the mod view plays;
            // the returned task is the mod view's playback.
            StateView.Static();
            _modsSoundPlayerProvider.Provide(Mod).PlaySound("sound_summary");
            return ModView.PlayAsync();
        }
    }
}
