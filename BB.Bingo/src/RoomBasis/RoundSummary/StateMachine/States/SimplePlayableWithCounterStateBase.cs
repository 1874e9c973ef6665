/*
 * Round summary state that shows rewards with an on-screen counter. After the base entering work,
 * it finds the counter node in the mod view and wraps it in a Counter. It then shows the rewards
 * from the state parameters and exits. It finishes early if the node is missing or cancellation
 * has been requested. It also defines how the mod view is shown: a sound, the mod animation and a
 * fixed wait. UpdateCounterAsync drives the counter from subclasses.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.SimplePlayable;
using BB.Assets;
using BB.Bingo.Common.Counter;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States
{
    internal abstract class SimplePlayableWithCounterStateBase : SimplePlayableStateBase
    {
        /// <summary>
        /// Length of the wait in ShowModViewAsync after the mod view starts playing, in
        /// milliseconds.
        /// </summary>
        private const int FishSwimmingOutDurationMs = 1670;

        private readonly RoundSummaryStateParameters _paramaters;
        private readonly IFeatureModsSoundPlayerProvider _modsSoundPlayerProvider;

        protected ICounter Counter;

        /// <summary>
        /// Looked up on each access. It is null when ModView is not an IContentView or its content
        /// has no ControlNode under the counter id.
        /// </summary>
        private Monosyne.Scene.V3.ControlNode RewardsCounterNode
        {
            get { return (ModView as IContentView)?.Content[RoundSummaryConstants.RewardsCounterId] as Monosyne.Scene.V3.ControlNode; }
        }

        protected SimplePlayableWithCounterStateBase(
            RoundSummaryStateParameters paramaters,
            IUiFactory uiFactory,
            IModsSummaryViewFactory modsSummaryViewFactory,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            IRoundSummaryCollectItemsHandler[] itemsHandlers)
                : base(
                    paramaters,
                    uiFactory,
                    modsSummaryViewFactory,
                    modsSoundPlayerProvider,
                    itemsHandlers)
        {
            _paramaters = paramaters;
            _modsSoundPlayerProvider = modsSoundPlayerProvider;
        }

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            // Without a counter node there is nothing to count, so the state finishes instead of
            // showing rewards.
            if (RewardsCounterNode == null)
            {
                DoFinish();
                return;
            }

            Counter = new Counter(new NodeCounterViewStrategy(RewardsCounterNode));

            // Checked after the base entering work and counter setup have run, so a cancellation
            // that arrives meanwhile stops the state before rewards are shown.
            if (CancellationToken.IsCancellationRequested)
            {
                DoFinish();
                return;
            }

            // DoExit is only reached after every reward has been shown.
            await ShowRewardsAsync(_paramaters.Rewards);
            DoExit();
        }

        /// <summary>
        /// The state view is set to its static state, the mod's summary sound plays once without
        /// forcing, and the mod view starts playing.
        /// </summary>
        protected override Task ShowModViewAsync()
        {
            StateView.Static();
            _modsSoundPlayerProvider.Provide(Mod).PlaySound("sound_summary", loop: false, force: false);
            ModView.Play();

            // The default token cannot be cancelled, so stopping the state does not cut this 1670
            // ms wait short.
            return GameTimer.Wait(FishSwimmingOutDurationMs, FramePulse, default(System.Threading.CancellationToken));
        }

        /// <summary>
        /// The first call activates the counter with the given count. Every later call ignores the
        /// argument and decreases the counter.
        /// </summary>
        protected virtual Task UpdateCounterAsync(int rewardsCount)
            => !Counter.IsActivated ? 
                Counter.ActivateAsync(rewardsCount) : 
                Counter.DecreaseAsync();
    }
}
