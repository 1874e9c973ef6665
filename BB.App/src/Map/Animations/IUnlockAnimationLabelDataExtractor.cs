/*
 * Extracts typed label data from a city facade, with the type chosen by the caller.
 */
using BB.Features.City;
using BB.Features.Stars.Models;

namespace BB.App.Map.Animations
{
    public interface IUnlockAnimationLabelDataExtractor
    {
        TLabelData ExtractValue<TLabelData>(ICityFacade facade) where TLabelData : ILockedLabelElementData;
    }
}
