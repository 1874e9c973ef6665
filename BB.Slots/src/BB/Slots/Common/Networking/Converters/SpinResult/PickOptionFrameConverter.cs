/*
 * Builds a pick option frame model whose Options map inverts the DTO's pickOptions, going from
 * each option's label back to its key.
 */
using System.Collections.Generic;

//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class PickOptionFrameConverter
    {
        public static PickOptionFrameModel ToModel(this PickOptionFrameDto dto)
        {
            var model = FrameConverterUtils.CreateFrameModel<PickOptionFrameModel>(dto);

            if (dto.pickOptions != null)
            {
                model.Options = new Dictionary<int, int>(dto.pickOptions.Count);

                foreach (var kvp in dto.pickOptions)
                {
                    var optionDto = kvp.Value;
                    if (optionDto == null) continue;
                    // Null options are skipped, and a repeated label keeps the key seen last.
                    // Example: {0: label 7, 1: label 3} gives Options {7: 0, 3: 1}. Without
                    // pickOptions, Options is not assigned here.
                    model.Options[optionDto.label] = kvp.Key;
                }
            }

            return model;
        }
    }
}
