/*
 * Keeps personal progressive state keyed by apparatus id. Collect(SlotCityModel) clears the map
 * and rebuilds it, mapping every apparatus id of a progressive to one shared PersonalProgressV1.
 * Collect(spinData) then writes the spin's current value into that shared instance, so the change
 * shows through every id mapped to it. Call HasPersonalProgress before GetPersonalProgress,
 * because the dictionary indexer throws on an unknown id.
 */
using System;
using System.Collections.Generic;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Data;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Services
{
    internal class PersonalProgressiveV1DataRepository : IPersonalProgressiveV1DataRepository, ISpinDataUpdateCollector, ISlotDataUpdateCollector
    {
        private readonly Dictionary<Int32, PersonalProgressV1> _personalProgressives;

        public PersonalProgressiveV1DataRepository()
        {
            _personalProgressives = new Dictionary<Int32, PersonalProgressV1>();
        }

        public Boolean HasPersonalProgress(Int32 apparatusId)
        {
            return _personalProgressives.ContainsKey(apparatusId);
        }

        public PersonalProgressV1 GetPersonalProgress(Int32 apparatusId)
        {
            return _personalProgressives[apparatusId];
        }

        public void Collect(IReadOnlyList<IFlowProcessorData> spinData)
        {
            PersonalProgressiveV1Data progressizeData = spinData.GetFirstOfTypeOrDefault<PersonalProgressiveV1Data>();
                
            if (progressizeData != null)
            {
                // The apparatus id must already be mapped by the slot-model Collect, or the
                // indexer throws KeyNotFoundException. Only CurrentValue is updated. Goal and id
                // keep the values loaded from the slot model.
                _personalProgressives[progressizeData.ApparatusId].CurrentValue = progressizeData.CurrentValue;
            }
        }

        public void Collect(SlotCityModel slotModel)
        {
            // Clearing first means progressives missing from the new player state no longer answer
            // HasPersonalProgress.
            _personalProgressives.Clear();
            
            if (slotModel.PlayerState.HasPersonalProgressive)
            {
                foreach (PersonalProgressiveModel personalProgressiveModel in slotModel.PlayerState.PersonalProgressive.Progressives)
                {
                    PersonalProgressV1 personalProgressV1 = new PersonalProgressV1(personalProgressiveModel.ProgressiveId, personalProgressiveModel.CurrentValue, personalProgressiveModel.Goal);

                    foreach (Int32 apparatusId in personalProgressiveModel.ApparatiIds)
                    {
                        // If two progressives list the same apparatus id, the later one in the
                        // list wins.
                        _personalProgressives[apparatusId] = personalProgressV1;
                    }
                }
            }
        }
    }
}
