/*
 * Builds the client's spin result from the response data. Machine update, actions, frames and
 * client actions are each converted, then IsValid is derived from them.
 */
using System.Linq;

//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Converters.Machine;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class SpinResultConverter
    {
        public static SpinResultModel ToModel(this SpinResultDataModel dto)
        {
            // A null response gives a result marked invalid, with no other members set.
            if (dto == null)
                return new SpinResultModel
                {
                    IsValid = false
                };

            var result = new SpinResultModel
            {
                MachineUpdate = new MachineUpdateModel
                {
                    Model = (dto.machineUpdate != null && dto.machineUpdate.machine != null) ? MachineModelConverter.ToModel(dto.machineUpdate.machine) : null
                },
                Actions = ActionConverter.ToModel(dto.actions),
                Frames = dto.frames != null ? dto.frames.Select(f => FramesConverter.ToModel(f)).ToArray() : Array<FrameModel>.Empty,
                ClientActions = ClientActionsConverter.ToModel(dto.clientActions),
            };
            // The result is invalid only when all five are empty at once: no bonus meter update,
            // no coin meter update, no pending machine update, no actions and no frames. A
            // response carrying a single frame and nothing else is still valid.
            result.IsValid =
                !(result.ClientActions.BonusMeterUpdate.IsNullOrEmpty() &&
                  result.ClientActions.CoinMeterUpdate.IsNullOrEmpty() &&
                  !result.MachineUpdate.IsMachineUpdatePending &&
                  result.Actions.IsEmpty && result.Frames.IsNullOrEmpty());
            return result;
        }
    }
}
