/*
 * Returns label data of a type the caller chooses, constrained to ILockedLabelElementData.
 */
using BB.Features.Stars.Models;

namespace BB.App.Map.Processors.Providers
{
    public interface ILabelProcessorDataProvider
    {
        TLabelData GetData<TLabelData>() where TLabelData : ILockedLabelElementData;
    }
}
