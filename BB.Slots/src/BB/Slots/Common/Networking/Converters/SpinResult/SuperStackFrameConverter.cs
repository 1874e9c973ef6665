/*
 * Converts a super stack frame, mapping each reference symbol's id to SymbolId and keeping its
 * referenceSymbolId, on top of the base model from FrameConverterUtils.CreateFrameModel.
 */
using System.Linq;

//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class SuperStackFrameConverter
    {
        public static SuperStackFrameModel ToModel(this SuperStackFrameDto dto)
        {
            var model = FrameConverterUtils.CreateFrameModel<SuperStackFrameModel>(dto);
            // A null referenceSymbols list becomes Array<ReferenceSymbolModel>.Empty.
            model.ReferenceSymbols = dto.referenceSymbols != null
                ? dto.referenceSymbols.Select(r => new ReferenceSymbolModel
                {
                    SymbolId = r.id,
                    ReferenceSymbolId = r.referenceSymbolId,
                })
                .ToArray()
                : Array<ReferenceSymbolModel>.Empty;

            return model;
        }
    }
}
