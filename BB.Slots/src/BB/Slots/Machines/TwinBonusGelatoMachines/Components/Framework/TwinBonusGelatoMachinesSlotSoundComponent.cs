/*
 * Sound component for twin-bonus gelato machines that selects a bonus music variant before the
 * standard bonus music starts. It reads the current bonus spin result from the flow data and
 * builds a state name from the bonus spin type. It then switches the sound scene's bonus music
 * states node to that state, if the node has it.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Sounds;

namespace BB.Slots.Machines.TwinBonusGelatoMachines.Components.Framework;

using Common.Components.Framework;

internal class TwinBonusGelatoMachinesSlotSoundComponent : SlotSoundComponent
{
    private readonly ISlotScenesProvider _slotScenesProvider;
    private readonly ISlotDataModelsHolder _dataModelsHolder;
    
    public TwinBonusGelatoMachinesSlotSoundComponent(
        MachineEventsAggregator aggregator, 
        ISlotDataModelsHolder dataModelsHolder,
        IMachineSoundModel soundModel,
        ISlotStateProvider slotStateProvider,
        ISlotScenesProvider slotScenesProvider)
        : base(aggregator, dataModelsHolder, soundModel, slotStateProvider)
    {
        _slotScenesProvider = slotScenesProvider;
        _dataModelsHolder = dataModelsHolder;
    }

    protected override void StartBonusMusic()
    {
        // Runs before the base call so the music state is already chosen when the bonus music is
        // started.
        SwitchBonusMusic();
        base.StartBonusMusic();
    }

    private void SwitchBonusMusic()
    {
        var bonusSpinResult = _dataModelsHolder.CurrentFlowData.GetFirstOfTypeOrDefault<BonusSpinResultData>();
        if (bonusSpinResult != null)
        {
            // The bonus spin type's string form is appended, so a type printing as 2 gives bonus2.
            // If there is no bonus spin data, no states node or no such state, the current state
            // is left unchanged.
            var clipState = $"bonus{bonusSpinResult.BonusSpinType}";
            var statesControl = _slotScenesProvider.SoundsScene.Content
                .FindById<Monosyne.Scene.V3.ControlNode>("bonus_music")
                ?.FindById<Monosyne.Scene.V3.ControlNode>("states");
            if (statesControl != null && statesControl.HasState(clipState))
            {
                statesControl.ToState(clipState);
            }
        }
    }
}
