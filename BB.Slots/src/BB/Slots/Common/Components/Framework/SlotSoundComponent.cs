/*
 * Plays slot music and sounds in response to machine events. Initialization subscribes four
 * handlers to the aggregator and creates sound pools, and disposal unsubscribes the same four.
 * Start plays bonus or spin music depending on whether bonus spins are active. Each music handler
 * stops the other track before playing its own.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Sounds;
using BB.Utils;
using System.Linq;

namespace BB.Slots.Common.Components.Framework
{
    internal class SlotSoundComponent :
        FrameworkSlotComponentBase
    {
        #region Constants

        /// <summary>
        /// Pool size for progress_advance sounds, used only when the player has a personal
        /// progressive.
        /// </summary>
        private const int ProgressAdvanceSoundsCount = 3;

        #endregion

        #region Private Fields

        private readonly MachineEventsAggregator _aggregator;
        private readonly ISlotDataModelsHolder _dataModelsHolder;

        private readonly IMachineSoundModel _soundModel;

        private readonly ISlotStateProvider _slotStateProvider;

        #endregion

        #region C-tor
        public SlotSoundComponent(
            MachineEventsAggregator aggregator,
            ISlotDataModelsHolder dataModelsHolder,
            IMachineSoundModel soundModel,
            ISlotStateProvider slotStateProvider)
        {
            _aggregator = aggregator;
            _dataModelsHolder = dataModelsHolder;

            _soundModel = soundModel;

            _slotStateProvider = slotStateProvider;
        }
        #endregion

        #region Lifecycle

        protected override void OnInitialize()
        {
            // Component
            _aggregator.BonusSpinsStarted.Subscribe(StartBonusMusic);
            _aggregator.BonusSpinsEnded.Subscribe(StartRegularMusic);

            _aggregator.SpinStarted.Subscribe(PlaySpinStartSound);
            _aggregator.StopClicked.Subscribe(PlaySkillStopSound);

            CreateSoundPools();
        }

        protected override void OnDispose()
        {
            // Component
            _aggregator.BonusSpinsStarted.Unsubscribe(StartBonusMusic);
            _aggregator.BonusSpinsEnded.Unsubscribe(StartRegularMusic);

            _aggregator.SpinStarted.Unsubscribe(PlaySpinStartSound);
            _aggregator.StopClicked.Unsubscribe(PlaySkillStopSound);
        }

        protected override void OnStart()
        {
            if (_slotStateProvider.BonusSpins.IsActive)
            {
                _soundModel.GetBonusMusic().Play(false);
            }
            else
            {
                _soundModel.GetSpinMusic().Play(false);
            }
        }

        #endregion

        private void CreateSoundPools()
        {
            // The reel_stop pool is sized to the largest CellGroups length over all apparati; for
            // example, apparati with 5 and 6 groups give 6. Apparati must be non-empty because Max
            // throws on an empty sequence.
            int maxReels = _dataModelsHolder.MachineDataModel.Apparati.Max(a => a.CellGroups.Length);

            // reel_stop sound pool
            _soundModel.CreateSoundPool("reel_stop", maxReels);

            // progress_advance sound pool
            if (_dataModelsHolder.SlotDataModel.PlayerState.HasPersonalProgressive)
            {
                _soundModel.CreateSoundPool("progress_advance", ProgressAdvanceSoundsCount);
            }
        }

        /// <summary>
        /// These handlers are virtual, so the subscriptions made in OnInitialize call a subclass's
        /// override when one exists.
        /// </summary>
        protected virtual void StartRegularMusic()
        {
            _soundModel.GetBonusMusic().Stop();
            _soundModel.GetSpinMusic().Play(true);
        }

        protected virtual void StartBonusMusic()
        {
            _soundModel.GetSpinMusic().Stop();
            _soundModel.GetBonusMusic().Play(true);
        }

        protected virtual void PlaySpinStartSound()
        {
            _soundModel.GetReelStartSound().Play(true);
        }

        protected virtual void PlaySkillStopSound()
        {
            _soundModel.GetSkillStopSound().Play(true);
        }
    }
}
