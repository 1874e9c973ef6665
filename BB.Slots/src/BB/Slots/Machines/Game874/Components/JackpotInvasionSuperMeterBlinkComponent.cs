/*
 * Advances a progress-bar animation as a personal progressive's progress grows. OnStart subscribes
 * to apparatus activation and OnStop unsubscribes. Each activation reads the progress for that
 * apparatus and the active bet index. If the value has risen past the last one shown, the code
 * picks a glow or win state from the percentage, plays a matching sound and moves the
 * "progress_anim" holder to that state. One last-shown value is shared by every apparatus this
 * instance handles.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Sounds;

namespace BB.Slots.Machines.Game874.Components
{
    //ReSharper disable once InconsistentNaming
    internal class JackpotInvasionSuperMeterBlinkComponent : FrameworkSlotComponentBase
    {
        private readonly IPersonalProgressiveV2DataRepository _dataRepository;
        private readonly IBettingManager _bettingManager;
        private readonly IMachineSoundModel _soundModel;
        private readonly MachineEventsAggregator _eventsAggregator;

        /// <summary>
        /// Last progress value shown; the meter animates only when progress increases past it.
        /// </summary>
        private int _current;

        public JackpotInvasionSuperMeterBlinkComponent(MachineEventsAggregator eventsAggregator, IPersonalProgressiveV2DataRepository dataRepository, IBettingManager bettingManager, IMachineSoundModel soundModel)
        {
            _eventsAggregator = eventsAggregator;
            _dataRepository = dataRepository;
            _bettingManager = bettingManager;
            _soundModel = soundModel;
        }

        /// <summary>
        /// This constructor leaves the repository, betting manager and sound model unset, so
        /// UpdateProgress fails if this instance is used.
        /// </summary>
        public JackpotInvasionSuperMeterBlinkComponent(MachineEventsAggregator eventsAggregator)
        {
            _eventsAggregator = eventsAggregator;
        }

        protected override void OnStart()
        {
            _eventsAggregator.ApparatusActivated.Subscribe(UpdateProgress);
        }

        protected override void OnStop()
        {
            _eventsAggregator.ApparatusActivated.Unsubscribe(UpdateProgress);
        }

        private void UpdateProgress(IApparatus apparatus)
        {
            // Does nothing when there is no personal progress or the apparatus has no progressive
            // view.
            if (_dataRepository.HasPersonalProgress && apparatus.BackGroup.PersonalProgressiveView != null)
            {
                var progress = _dataRepository.GetPersonalProgress(apparatus.Id, _bettingManager.ActiveBet.Index);

                // A zero goal is skipped, which avoids dividing by zero. A value equal to or below
                // the last one shown does nothing and leaves _current unchanged.
                if (progress.Goal > 0 && progress.CurrentValue > _current)
                {
                    // Progress as a percentage; for example, 45 of 60 gives 75, which selects
                    // glow_2.
                    var percent = progress.CurrentValue * 1f / progress.Goal * 100f;

                    string state;
                    string sound;
                    // Below 60 gives glow_1, 60 up to just under 100 gives glow_2, and 100 or more
                    // gives win. For example, 30 of 60 gives 50 and selects glow_1.
                    if (percent < 60)
                    {
                        state = "glow_1";
                        sound = "progress_advance";
                    }
                    else if (percent >= 60 && percent < 100)
                    {
                        state = "glow_2";
                        sound = "progress_advance";
                    }
                    else
                    {
                        state = "win";
                        sound = "progress_complete";
                    }

                    // The sound plays even if the bar is missing or lacks the state.
                    _soundModel.GetCustomSound(sound).Play();
                    var bar = apparatus.BackGroup.Container.FindById<IControlComponentHolder>("progress_anim");

                    if (bar != null && bar.HasState(state))
                    {
                        bar.ToState(state);
                    }

                    // Stored whether or not the bar changed state, so the same value does not
                    // replay the sound.
                    _current = progress.CurrentValue;
                }
            }
        }
    }
}
